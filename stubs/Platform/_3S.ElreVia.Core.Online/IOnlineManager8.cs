// Stand-in for the host platform: the online manager of the applications on devices.
using System;

namespace _3S.ElreVia.Core.Online
{
    public interface IOnlineManager8 : IOnlineManager
    {
        IOnlineApplication GetApplication(Guid applicationGuid);
    }

    public interface IOnlineApplication
    {
        bool IsLoggedIn { get; }
    }
}
