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
    }
}
