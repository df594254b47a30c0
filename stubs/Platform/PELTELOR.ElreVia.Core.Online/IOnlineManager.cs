// Stand-in for the host platform.
using System;

namespace PELTELOR.ElreVia.Core.Online
{
    public interface IOnlineManager
    {
        IOnlineApplication GetApplication(Guid applicationGuid);
    }
}
