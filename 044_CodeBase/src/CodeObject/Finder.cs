using System;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.LibManObject;
using CodeBase;

namespace CodeObject
{
    /// <summary>
    /// Finds the objects of a project relative to a reference object.
    /// </summary>
    public static class Finder
    {
        /// <summary>
        /// Gets the active application of a project; null without project or active application.
        /// </summary>
        public static IMetaObjectStub GetActiveApplication(IProject project)
        {
            if (project == null || project.ActiveApplication == Guid.Empty)
            {
                return null;
            }

            return AP.Deps.ObjectMgr.GetMetaObjectStub(project.Handle, project.ActiveApplication);
        }

        /// <summary>
        /// Gets the device the reference object is placed under (the object itself when it is a
        /// device); null when there is none.
        /// </summary>
        public static IMetaObjectStub GetPlcDeviceFrom(IMetaObjectStub reference)
        {
            for (var stub = reference; stub != null; stub = GetParent(stub))
            {
                if (typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
                {
                    return stub;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the library manager next to the reference object or next to one of the objects
        /// it is placed under; null when there is none.
        /// </summary>
        public static IMetaObjectStub GetLibManFrom(IMetaObjectStub reference)
        {
            for (var stub = reference; stub != null; stub = GetParent(stub))
            {
                var libMan = stub.SubObjectGuids
                    .Select(guid => AP.Deps.ObjectMgr.GetMetaObjectStub(stub.ProjectHandle, guid))
                    .FirstOrDefault(child => typeof(ILibManObject).IsAssignableFrom(child.ObjectType));
                if (libMan != null)
                {
                    return libMan;
                }
            }

            return null;
        }

        private static IMetaObjectStub GetParent(IMetaObjectStub stub)
        {
            return stub.ParentObjectGuid == Guid.Empty ? null : AP.Deps.ObjectMgr.GetMetaObjectStub(stub.ProjectHandle, stub.ParentObjectGuid);
        }
    }
}
