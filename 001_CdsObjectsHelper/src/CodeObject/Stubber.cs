using System;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper;

namespace CodeObject
{
    /// <summary>
    /// Turns references into stubs of the object manager.
    /// </summary>
    public static class Stubber
    {
        public static IMetaObjectStub ToStub(this ObjectRef reference) => ToStub(reference.ProjectHandle, reference.ObjectGuid);

        public static System.Collections.Generic.IEnumerable<IMetaObjectStub> ToStubs(this System.Collections.Generic.IEnumerable<ObjectRef> references) => System.Linq.Enumerable.Select(references, ToStub);

        /// <summary>
        /// Null when the project holds no object with that GUID.
        /// </summary>
        public static IMetaObjectStub ToStub(this int projectHandle, Guid objectGuid)
        {
            var objectMgr = AP.Deps.ObjectMgr;
            return objectMgr.ExistsObject(projectHandle, objectGuid) ? objectMgr.GetMetaObjectStub(projectHandle, objectGuid) : null;
        }

        /// <summary>Null for no node (a top-level node's parent).</summary>
        public static IMetaObjectStub ToStub(IPSNode node) => node == null ? null : ToStub(node.ProjectHandle, node.ObjectGuid);

        /// <summary>The stub of the object's meta object; null for an object outside the object manager.</summary>
        public static IMetaObjectStub ToStub(this IObject obj) => obj?.MetaObject == null ? null : ToStub(obj.MetaObject.ProjectHandle, obj.MetaObject.ObjectGuid);

        /// <summary>A fresh stub of the same object, as the object manager holds it now.</summary>
        public static IMetaObjectStub ToStub(this IMetaObjectStub stub) => ToStub(stub.ProjectHandle, stub.ObjectGuid);

        public static IMetaObjectStub ToStub(this IMetaObject metaObject) => metaObject == null ? null : ToStub(metaObject.ProjectHandle, metaObject.ObjectGuid);
        /// <summary>The stub of an object of the project; null when the project holds no object with that GUID.</summary>
        public static IMetaObjectStub ToStub(this _3S.ElreVia.Core.IProject project, Guid objectGuid) => ToStub(project.Handle, objectGuid);

        /// <summary>The stub of a node of the project tree; null for no node (nothing selected).</summary>
        public static IMetaObjectStub ToStub(ISVNode node) => node == null ? null : ToStub(node.ProjectHandle, node.ObjectGuid);
    }
}
