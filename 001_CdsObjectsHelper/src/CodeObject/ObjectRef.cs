using System;
using _3S.ElreVia.Core.Objects;

namespace CodeObject
{
    /// <summary>
    /// A project object by project handle and object GUID; the value that finders, messages and
    /// scopes pass instead of a stub.
    /// </summary>
    public readonly struct ObjectRef : IEquatable<ObjectRef>
    {
        public ObjectRef(int projectHandle, Guid objectGuid)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }

        /// <summary>
        /// A reference to the project itself rather than to one of its objects.
        /// </summary>
        public bool IsEmpty => ObjectGuid == Guid.Empty;

        public static ObjectRef ToObjectRef(IMetaObjectStub stub) => new ObjectRef(stub.ProjectHandle, stub.ObjectGuid);

        public static ObjectRef ToObjectRef(IMetaObject metaObject) => new ObjectRef(metaObject.ProjectHandle, metaObject.ObjectGuid);

        public static ObjectRef ToObjectRef(IPSNode node) => new ObjectRef(node.ProjectHandle, node.ObjectGuid);

        public static ObjectRef ToObjectRef(IEditor editor) => new ObjectRef(editor.ProjectHandle, editor.ObjectGuid);

        public static bool operator ==(ObjectRef left, ObjectRef right) => left.Equals(right);

        public static bool operator !=(ObjectRef left, ObjectRef right) => !left.Equals(right);

        public static implicit operator ObjectRef((int ProjectHandle, Guid ObjectGuid) reference) => new ObjectRef(reference.ProjectHandle, reference.ObjectGuid);

        public bool Equals(ObjectRef other) => ProjectHandle == other.ProjectHandle && ObjectGuid == other.ObjectGuid;

        public override bool Equals(object obj) => obj is ObjectRef other && Equals(other);

        public override int GetHashCode() => (ProjectHandle, ObjectGuid).GetHashCode();

        public override string ToString() => $"{ProjectHandle}:{ObjectGuid}";

        /// <summary>A reference to the project object that holds the given object (a device, for instance).</summary>
        public static ObjectRef ToObjectRef(IObject obj) => ToObjectRef(obj.MetaObject);
    }
}
