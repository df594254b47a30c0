using System;
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeObject;

namespace CodeBase
{
    /// <summary>
    /// Finds the programmable controller of a project, and the newest description of a device in
    /// the device repository.
    /// </summary>
    public static class DeviceHelper
    {
        /// <summary>The stub of the project's first programmable controller; null if it has none.</summary>
        public static IMetaObjectStub GetPlcDeviceStub(int projectHandle)
        {
            var objectMgr = CdsObjectsHelper.AP.Deps.ObjectMgr;
            return objectMgr.GetAllObjects(projectHandle)
                .Select(guid => objectMgr.GetMetaObjectStub(projectHandle, guid))
                .FirstOrDefault(Devicer.IsPlcDevice);
        }

        public static IDeviceObject GetPlcDevice(int projectHandle, bool isToModify)
        {
            return GetPlcDeviceStub(projectHandle)?.To<IDeviceObject>(isToModify);
        }

        public static bool HasPlcDevice(int projectHandle)
        {
            return GetPlcDeviceStub(projectHandle) != null;
        }

        public static IDeviceIdentification GetDeviceIdentification(IMetaObjectStub stub)
        {
            return stub?.GetDeviceIdentification();
        }

        /// <summary>Of the repository's descriptions that match, the one of the highest version; null if none matches.</summary>
        public static IDeviceDescription GetNewestDeviceDescription(Func<IDeviceIdentification, bool> matchDevice)
        {
            return CdsObjectsHelper.AP.Deps.DeviceRepository.GetAllDevices()
                .Where(description => matchDevice(description.DeviceIdentification))
                .OrderByDescending(description => ParseVersion(description.DeviceIdentification.Version))
                .FirstOrDefault();
        }

        /// <summary>The newest description of the device id (and module id, if one is given).</summary>
        public static IDeviceDescription GetNewestDeviceDescription(string deviceId, string moduleId)
        {
            return GetNewestDeviceDescription(identification =>
                string.Equals(identification.Id, deviceId, StringComparison.OrdinalIgnoreCase)
                && (moduleId == null || string.Equals((identification as IModuleIdentification)?.ModuleId, moduleId, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>Of the descriptions given, the one of the highest version; null if none is given.</summary>
        public static IDeviceDescription GetNewestDeviceDescription(System.Collections.Generic.IEnumerable<IDeviceDescription> descriptions)
        {
            return descriptions.OrderByDescending(description => ParseVersion(description.DeviceIdentification.Version)).FirstOrDefault();
        }

        private static Version ParseVersion(string version)
        {
            return Version.TryParse(version, out Version parsed) ? parsed : new Version(0, 0);
        }

        /// <summary>The newest description of the type and id whose version is the given one or lies within it ("1.2" holds "1.2.0.5").</summary>
        public static IDeviceDescription GetNewestDeviceDescriptionByVersionRange(int type, string deviceId, string version)
        {
            return GetNewestDeviceDescription(identification =>
                Devicer.IsDevice(identification, type, deviceId)
                && (identification.Version == version || identification.Version.StartsWith(version + ".", StringComparison.Ordinal)));
        }

        /// <summary>Whether the identification has the id and the version; an empty version matches any.</summary>
        public static bool IsMatch(IDeviceIdentification identification, string deviceId, string version)
        {
            return identification.Id == deviceId && (string.IsNullOrEmpty(version) || identification.Version == version);
        }

        /// <summary>The newest description of the device type and id (and module id, if one is given).</summary>
        public static IDeviceDescription GetNewestDeviceDescription(int type, string deviceId, string moduleId)
        {
            return GetNewestDeviceDescription(identification => identification.Type == type
                && string.Equals(identification.Id, deviceId, StringComparison.OrdinalIgnoreCase)
                && (moduleId == null || string.Equals((identification as IModuleIdentification)?.ModuleId, moduleId, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>The identification of the nearest device above the stub; null if no device is above it.</summary>
        public static IDeviceIdentification GetParentDeviceIdentification(IMetaObjectStub stub)
        {
            for (IMetaObjectStub parent = stub?.GetParent(); parent != null; parent = parent.GetParent())
            {
                IDeviceIdentification identification = parent.GetDeviceIdentification();
                if (identification != null)
                {
                    return identification;
                }
            }

            return null;
        }

        /// <summary>The stub of the programmable controller above the project's object; null if none is above it.</summary>
        public static IMetaObjectStub GetPlcDeviceStubFromChild(int projectHandle, Guid childGuid)
        {
            return CdsObjectsHelper.AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, childGuid).GetPlcDeviceFrom();
        }

        /// <summary>Whether the device is one of the id, of any version; false for no device.</summary>
        public static bool IsMatch(this IDeviceObject device, string deviceId)
        {
            return device != null && IsMatch(device.DeviceIdentification, deviceId, null);
        }

        /// <summary>Whether the stub is a device of the type.</summary>
        public static bool IsMatch(IMetaObjectStub stub, int deviceType)
        {
            return GetDeviceIdentification(stub)?.Type == deviceType;
        }
    }
}
