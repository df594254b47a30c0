using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace CodeObject
{
    /// <summary>
    /// Reads device data through an object's stub.
    /// </summary>
    public static class Devicer
    {
        /// <summary>The identification of the device the stub stands for; null for other objects and for no stub.</summary>
        public static IDeviceIdentification GetDeviceIdentification(this IMetaObjectStub stub)
        {
            return stub?.To<IDeviceObject>()?.DeviceIdentification;
        }

        /// <summary>The device type of the host's programmable controllers.</summary>
        private const int PlcDeviceType = 4096;

        /// <summary>The other controller device type, the second of the catalogue's controller categories (051 DeviceCategories.PlcCategories).</summary>
        private const int RedundantPlcDeviceType = 4102;

        /// <summary>Whether the device type (or catalogue category) is one of the controllers'.</summary>
        public static bool IsPlcType(int type)
        {
            return type == PlcDeviceType || type == RedundantPlcDeviceType;
        }

        /// <summary>Whether the identification is of a programmable controller.</summary>
        public static bool IsPlcDevice(IDeviceIdentification deviceIdentification)
        {
            return deviceIdentification != null && deviceIdentification.Type == PlcDeviceType;
        }

        public static bool IsPlcDevice(IDeviceObject device)
        {
            return IsPlcDevice(device?.DeviceIdentification);
        }

        public static bool IsPlcDevice(IMetaObjectStub stub)
        {
            return IsPlcDevice(stub?.GetDeviceIdentification());
        }

        /// <summary>Whether the identification is of the type and, when ids are given, of one of them (ids compare without regard to case).</summary>
        public static bool IsDevice(this IDeviceIdentification deviceIdentification, int type, params string[] ids)
        {
            return deviceIdentification != null && deviceIdentification.Type == type
                && (ids == null || ids.Length == 0 || ids.Any(id => string.Equals(id, deviceIdentification.Id, System.StringComparison.OrdinalIgnoreCase)));
        }

        public static bool IsDevice(this IMetaObjectStub stub, int type, params string[] ids)
        {
            return IsDevice(stub?.GetDeviceIdentification(), type, ids);
        }

        /// <summary>The stubs of the device's explicit connectors (its connector objects).</summary>
        public static IEnumerable<IMetaObjectStub> GetExplicitConnectors(this IMetaObjectStub deviceStub)
        {
            return deviceStub.GetChildren<IExplicitConnector>();
        }

        public static IEnumerable<IMetaObjectStub> GetExplicitConnectors(this IMetaObjectStub deviceStub, int moduleType)
        {
            return GetExplicitConnectors(deviceStub).Where(stub => stub.To<IExplicitConnector>()?.ModuleType == moduleType);
        }

        /// <summary>Whether the identification is of one of the types.</summary>
        public static bool IsDevice(this IDeviceIdentification deviceIdentification, IEnumerable<int> types)
        {
            return deviceIdentification != null && types.Contains(deviceIdentification.Type);
        }

        /// <summary>Whether the stub is of an explicit connector (a connector object) of the module type.</summary>
        public static bool IsExplicitConnector(this IMetaObjectStub stub, int moduleType)
        {
            return stub?.To<IExplicitConnector>()?.ModuleType == moduleType;
        }

        public static bool IsDevice(this IMetaObjectStub stub, IEnumerable<int> types)
        {
            return IsDevice(stub?.GetDeviceIdentification(), types);
        }

        /// <summary>Whether the stub's device is of one of the types.</summary>
        public static bool IsDevice(this IMetaObjectStub stub, params int[] types) => stub.IsDevice((IEnumerable<int>)types);

        /// <summary>Whether a device of one of the types stands below the stub (at any depth).</summary>
        public static bool HasDevice(IMetaObjectStub stub, params int[] types)
        {
            return stub != null && stub.GetDescendants().Any(child => IsDevice(child.GetDeviceIdentification(), types));
        }

        /// <summary>The installed description of the identification (type, id and version); null for none.</summary>
        public static IDeviceDescription GetDeviceDescription(IDeviceIdentification deviceIdentification)
        {
            return deviceIdentification == null ? null : CdsObjectsHelper.AP.Deps.DeviceRepository.GetDevice(deviceIdentification);
        }

        /// <summary>The CAN connectors' module type and the CAN bus device's type below them (051's ParameterHelper.CanConnectorModuleType).</summary>
        public const int CanConnector = 15;
    }
}
