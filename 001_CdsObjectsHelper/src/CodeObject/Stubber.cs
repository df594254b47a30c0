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
        public static IMetaObjectStub ToStub(ObjectRef reference) => ToStub(reference.ProjectHandle, reference.ObjectGuid);

        /// <summary>
        /// Null when the project holds no object with that GUID.
        /// </summary>
        public static IMetaObjectStub ToStub(int projectHandle, Guid objectGuid)
        {
            var objectMgr = AP.Deps.ObjectMgr;
            return objectMgr.ExistsObject(projectHandle, objectGuid) ? objectMgr.GetMetaObjectStub(projectHandle, objectGuid) : null;
        }

        public static IMetaObjectStub ToStub(IPSNode node) => ToStub(node.ProjectHandle, node.ObjectGuid);

        public static IMetaObjectStub ToStub(_3S.ElreVia.Core.IProject project, Guid objectGuid) => ToStub(project.Handle, objectGuid);

        public static IMetaObjectStub ToStub(this IObject obj) => ToStub(obj.MetaObject.ProjectHandle, obj.MetaObject.ObjectGuid);
    }
}
