// Stand-in for the host platform: an object of the object manager and its stub.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IMetaObjectStub
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        string Name { get; }
    }

    public interface IMetaObject
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        string Name { get; }
    }

    public interface IObjectManager
    {
        Guid[] GetAllObjects(int nProjectHandle);

        IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid);

        IObjectFactoryManager ObjectFactoryManager { get; }
    }

    public interface IObjectManager8 : IObjectManager
    {
    }
}
