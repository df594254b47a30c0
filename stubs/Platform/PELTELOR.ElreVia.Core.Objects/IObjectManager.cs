// Stand-in for the host platform: the object manager's first interface; its later versions extend it.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IObjectManager
    {
        IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid);
    }
}
