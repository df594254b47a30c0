using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DutObject;
using _3S.ElreVia.GVLObject;
using _3S.ElreVia.LibManObject;
using _3S.ElreVia.POUObject;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper;

namespace CodeObject
{
    /// <summary>
    /// Finds project objects relative to a stub: the PLC device is the top-level device that holds
    /// the stub, the application the one that holds it (or the PLC device's first one), and the
    /// application's objects are its direct children. A null stub finds nothing.
    /// </summary>
    public static class Finder
    {
        public static IMetaObjectStub GetPlcDeviceFrom(this IMetaObjectStub referenceStub)
        {
            var root = referenceStub;
            while (root?.GetParent() is IMetaObjectStub parent)
                root = parent;
            return root.Is<IDeviceObject>() ? root : null;
        }

        public static IDeviceIdentification GetPlcDeviceIdentificationFrom(this IMetaObjectStub referenceStub)
        {
            return GetPlcDeviceFrom(referenceStub)?.To<IDeviceObject>()?.DeviceIdentification;
        }

        public static IMetaObjectStub GetApplicationFrom(this IMetaObjectStub referenceStub)
        {
            for (var stub = referenceStub; stub != null; stub = stub.GetParent())
            {
                if (stub.Is<IApplicationObject>())
                    return stub;
            }
            return GetPlcDeviceFrom(referenceStub)?.GetDescendants().FirstOrDefault(stub => stub.Is<IApplicationObject>());
        }

        /// <summary>
        /// A child of the application the reference stub is in (the application itself, or an
        /// object below it).
        /// </summary>
        public static IMetaObjectStub GetApplicationChildFrom(this IMetaObjectStub applicationStub, Func<IMetaObjectStub, bool> match)
        {
            return GetApplicationFrom(applicationStub)?.GetChildren<IObject>(match).FirstOrDefault();
        }

        public static IMetaObjectStub GetApplicationChildFrom<TObject>(this IMetaObjectStub applicationStub)
        {
            return GetApplicationFrom(applicationStub)?.GetChildren<TObject>().FirstOrDefault();
        }

        public static IMetaObjectStub GetLibManFrom(this IMetaObjectStub applicationStub) => GetApplicationChildFrom<ILibManObject>(applicationStub);

        public static IMetaObjectStub GetTaskConfigFrom(this IMetaObjectStub applicationStub) => GetApplicationChildFrom<ITaskConfigObject>(applicationStub);

        public static IMetaObjectStub GetTaskFrom(this IMetaObjectStub applicationStub, string taskName)
        {
            return GetTaskConfigFrom(applicationStub)?.GetChildren<ITaskObject>(stub => stub.Name == taskName).FirstOrDefault();
        }

        public static bool ExistsTaskFrom(this IMetaObjectStub applicationStub, string taskName) => GetTaskFrom(applicationStub, taskName) != null;

        public static IMetaObjectStub GetGvlFrom(this IMetaObjectStub applicationStub, string gvlName) => GetNamedChild<IGVLObject>(applicationStub, gvlName);

        public static bool ExistsGvlFrom(this IMetaObjectStub applicationStub, string gvlName) => GetGvlFrom(applicationStub, gvlName) != null;

        public static IMetaObjectStub GetDutFrom(this IMetaObjectStub applicationStub, string dutName) => GetNamedChild<IDutObject>(applicationStub, dutName);

        public static bool ExistsDutFrom(this IMetaObjectStub applicationStub, string dutName) => GetDutFrom(applicationStub, dutName) != null;

        public static IMetaObjectStub GetPouFrom(this IMetaObjectStub applicationStub, string pouName) => GetNamedChild<IPOUObject>(applicationStub, pouName);

        public static bool ExistsPouFrom(this IMetaObjectStub applicationStub, string pouName) => GetPouFrom(applicationStub, pouName) != null;

        /// <summary>
        /// Every device below the PLC device.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetPlcDevicesFrom(this IMetaObjectStub plcDeviceStub)
        {
            return GetPlcObjectsFrom(plcDeviceStub).Where(stub => stub.Is<IDeviceObject>());
        }

        /// <summary>
        /// Every device and explicit connector below the PLC device.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetPlcDeviceableObjectsFrom(this IMetaObjectStub plcDeviceStub)
        {
            return GetPlcObjectsFrom(plcDeviceStub).Where(stub => stub.Is<IDeviceObject>() || stub.Is<IExplicitConnector>());
        }

        /// <summary>
        /// Every object below the PLC device that holds the stub (callers hand in the PLC device, an
        /// application or any object of it); none without one.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetPlcObjectsFrom(this IMetaObjectStub plcDeviceStub)
        {
            return GetPlcDeviceFrom(plcDeviceStub)?.GetDescendants() ?? Enumerable.Empty<IMetaObjectStub>();
        }

        /// <summary>
        /// The top-level devices of the primary project; none when no project is open.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetAllPlcsDevices()
        {
            var project = AP.Deps.Engine.Projects.PrimaryProject;
            if (project == null)
                return Enumerable.Empty<IMetaObjectStub>();
            return AP.Deps.ObjectMgr.GetAllObjects(project.Handle)
                .Select(guid => Stubber.ToStub(project.Handle, guid))
                .Where(stub => stub.ParentObjectGuid == Guid.Empty && stub.Is<IDeviceObject>())
                .ToList();
        }

        /// <summary>
        /// The active application of a project; none without project or active application.
        /// </summary>
        public static IMetaObjectStub GetActiveApplication(this _3S.ElreVia.Core.IProject project)
        {
            if (project == null || project.ActiveApplication == Guid.Empty)
                return null;
            return Stubber.ToStub(project.Handle, project.ActiveApplication);
        }

        /// <summary>The active application of the project of the handle; none without either.</summary>
        public static IMetaObjectStub GetActiveApplication(int projectHandle)
        {
            return GetActiveApplication(CdsObjectsHelper.AP.Deps.Engine.Projects.GetProjectByHandle(projectHandle));
        }

        /// <summary>The active application of the primary project; none without either.</summary>
        public static IMetaObjectStub GetActiveApplication()
        {
            return GetActiveApplication(CdsObjectsHelper.AP.Deps.Engine.Projects.PrimaryProject);
        }

        private static IMetaObjectStub GetNamedChild<TObject>(IMetaObjectStub applicationStub, string name)
        {
            return applicationStub?.GetChildren<TObject>(stub => stub.Name == name).FirstOrDefault();
        }
    }
}
