// Stand-in for the host platform: the object manager that tells whether an object is loaded.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectManager2 : IObjectManager
    {
        bool IsObjectLoaded(int projectHandle, Guid objectGuid);
    }
}
