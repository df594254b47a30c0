// Stand-in for the host platform: the light description of an object, folders and embedded files, and what a
// user may do with an object.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    /// <summary>What is known of an object without loading it: the objects below it.</summary>
    public interface IObjectStub
    {
        /// <summary>The GUIDs of the objects directly below this one.</summary>
        Guid[] SubObjectGuids { get; }
    }

    public interface IMetaObjectStub : IObjectStub
    {
        int ProjectHandle { get; }
        Guid ObjectGuid { get; }
        Guid ParentObjectGuid { get; }
        string Name { get; }
        Type ObjectType { get; }

        /// <summary>The properties the object carries, each found by its TypeGuid.</summary>
        IObjectProperty[] Properties { get; }
        IObjectProperty GetProperty(Guid propertyGuid);

        /// <summary>The position among the parent's children (-1 at the top).</summary>
        int Index { get; }
    }

    public interface IFolderObject : IObject
    {
    }

    public interface IEmbeddedFileObject : IObject
    {
    }

    public enum ObjectPermissionKind
    {
        OpenObjectToDisplay,
        Modify
    }
}
