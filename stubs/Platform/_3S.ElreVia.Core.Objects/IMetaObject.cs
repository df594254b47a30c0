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

        IObject Object { get; }

        bool IsToModify { get; }

        void Save(bool bRemoveFromCache, object context);
    }

    public interface IObjectManager
    {
        Guid[] GetAllObjects(int nProjectHandle);

        IMetaObjectStub GetMetaObjectStub(int nProjectHandle, Guid objectGuid);

        IMetaObject GetObjectToRead(int nProjectHandle, Guid objectGuid);

        IMetaObject GetObjectToModify(int nProjectHandle, Guid objectGuid);
    }

    public interface IObjectManager2 : IObjectManager
    {
    }

    public interface IObjectManager3 : IObjectManager2
    {
    }

    public interface IObjectManager4 : IObjectManager3
    {
    }

    public interface IObjectManager5 : IObjectManager4
    {
    }

    public interface IObjectManager6 : IObjectManager5
    {
    }

    public interface IObjectManager7 : IObjectManager6
    {
    }

    public interface IObjectManager8 : IObjectManager7
    {
    }
}
