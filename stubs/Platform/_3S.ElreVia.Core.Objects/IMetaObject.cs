// Stand-in for the host platform: an object of the object manager and its stub.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IMetaObjectStub
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        string Name { get; }

        Type ObjectType { get; }

        Guid ParentObjectGuid { get; }

        Guid[] SubObjectGuids { get; }
    }

    public interface IMetaObject
    {
        int ProjectHandle { get; }

        Guid ObjectGuid { get; }

        string Name { get; }

        bool IsToModify { get; }

        IObject Object { get; }
    }

    public interface IObjectManager
    {
    }

    public interface IObjectManager8 : IObjectManager
    {
    }
}
