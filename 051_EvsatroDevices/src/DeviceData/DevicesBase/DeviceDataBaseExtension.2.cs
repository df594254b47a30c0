/*
 * Identifies a device data object in the project. GetObjectRef pairs the configuration's project
 * handle with the device's unique id, and GetStub turns that reference into a meta-object stub.
 */
using CdsObjectsHelper;

using _3S.ElreVia.Core.Objects;

using CodeObject;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    public static class DeviceDataBaseExtension
    {
        public static IMetaObjectStub GetStub(this IDeviceDataBase deviceDataBase)
        {
            return Stubber.ToStub(deviceDataBase.GetObjectRef());
        }

        public static ObjectRef GetObjectRef(this IDeviceDataBase deviceDataBase)
        {
            return new ObjectRef(deviceDataBase.Configuration.ProjectHandle, deviceDataBase.UniqueId);
        }
    }
}
