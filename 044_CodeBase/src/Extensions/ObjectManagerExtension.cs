using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Helpers;

namespace CodeBase.Extensions
{
    /// <summary>
    /// Reads the devices of a project from the object manager.
    /// </summary>
    public static class ObjectManagerExtension
    {
        /// <summary>The devices of the project whose identification has the device type.</summary>
        public static IEnumerable<IDeviceObject> GetAllDevices(this IObjectManager objectMgr, int projectHandle, int deviceType)
        {
            return objectMgr.GetAllDevicesAsStub(projectHandle, deviceType)
                .Select(stub => (IDeviceObject)objectMgr.GetObjectToRead(projectHandle, stub.ObjectGuid).Object);
        }

        /// <summary>The devices of the project whose identification has the device id.</summary>
        public static IEnumerable<IDeviceObject> GetAllDevices(this IObjectManager objectMgr, int projectHandle, string deviceId)
        {
            return objectMgr.GetAllObjects(projectHandle)
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .Where(stub => typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
                .Select(stub => (IDeviceObject)objectMgr.GetObjectToRead(projectHandle, stub.ObjectGuid).Object)
                .Where(device => device.DeviceIdentification?.Id == deviceId);
        }

        /// <summary>All devices of the project.</summary>
        public static IEnumerable<IDeviceObject> GetAllDevices(this IObjectManager objectMgr, int projectHandle)
        {
            return objectMgr.GetAllObjects(projectHandle)
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .Where(stub => typeof(IDeviceObject).IsAssignableFrom(stub.ObjectType))
                .Select(stub => (IDeviceObject)objectMgr.GetObjectToRead(projectHandle, stub.ObjectGuid).Object);
        }

        /// <summary>The devices of the project with the device id, the modules of the module id when one is given (the NX5100 head is
        /// module "1" of its device id).</summary>
        public static IEnumerable<IMetaObjectStub> GetAllDevicesAsStub(this IObjectManager objectMgr, int projectHandle, string deviceId, string moduleId)
        {
            return objectMgr.GetAllDevices(projectHandle, deviceId)
                .Where(device => moduleId == null || (device.DeviceIdentification as _3S.ElreVia.Core.Device.IModuleIdentification)?.ModuleId == moduleId)
                .Select(device => objectMgr.GetMetaObjectStub(projectHandle, device.MetaObject.ObjectGuid));
        }

        /// <summary>The first object of the project of the type T with the name; null when there is none.</summary>
        public static T GetFirstObject<T>(this IObjectManager objectMgr, int projectHandle, string name) where T : class
        {
            return objectMgr.GetAllObjects(projectHandle)
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .Where(stub => typeof(T).IsAssignableFrom(stub.ObjectType) && stub.Name == name)
                .Select(stub => (T)objectMgr.GetObjectToRead(projectHandle, stub.ObjectGuid).Object)
                .FirstOrDefault();
        }
    }
}
