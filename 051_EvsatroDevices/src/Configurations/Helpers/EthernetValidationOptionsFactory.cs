/*
 * Builds the EthernetValidationOptions flag set that controls which Ethernet settings a connector
 * accepts. The Create overloads take the device object from the connector, read its redundancy
 * role, and branch on EthernetSelector's version index. Index 0 with an Ethernet connector gets
 * only DHCP support. Any other case goes to CreateOptions, which adds flags from the interface
 * name, the module family and the redundancy role. The NX5000 marker is added after either branch.
 * Flags are combined with |=, so the order in which they are added does not change the result.
 */
namespace Evsatro.Devices.Configurations.Helpers
{
    using CodeBase.Enuns;
    using CodeObject;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;

    public static class EthernetValidationOptionsFactory
    {
        /// <summary>
        /// The connector must belong to a device object, because that object supplies both the
        /// identification and the redundancy role.
        /// </summary>
        public static EthernetValidationOptions Create(IConnector connector)
        {
            return Create(connector.GetDeviceObject(), connector);
        }

        public static EthernetValidationOptions Create(IDeviceObject deviceObject, IConnector connector)
        {
            // Only PrimaryCpu and SecondaryCpu change the flags in CreateOptions; any other role
            // counts as non-redundant.
            var redundantInfo = RedundancyHelper.GetRedundancyInfoFrom(deviceObject.ToStub());
            return Create(deviceObject.DeviceIdentification, connector, redundantInfo);
        }

        public static EthernetValidationOptions Create(IDeviceIdentification deviceIdentification, IConnector connector, RedundancyInfoEnum redundantInfo)
        {
            var validationOptions = EthernetValidationOptions.None;
            var deviceModuleIsNX5000 = NextoModule.NX5000.IsDevice(deviceIdentification);

            // This check includes the connector, so a non-Ethernet connector falls to the else
            // branch. There CreateOptions checks the version again without the connector and
            // returns None for a version-0 module.
            if (EthernetSelector.IsVersion0(deviceIdentification, connector))
            {
                validationOptions |= EthernetValidationOptions.SupportDhcp;
            }
            else
            {
                // Exact string comparison with "NET 1", which decides AlwaysEnabled and whether
                // DHCP is possible.
                var isNet1 = connector.VisibleInterfaceName == ExplicitConnectorHelper.NET1;
                validationOptions |= CreateOptions(deviceIdentification, isNet1, deviceModuleIsNX5000, redundantInfo);
            }

            // Added in both branches, so an NX5000 at index 0 still carries the marker.
            if (deviceModuleIsNX5000)
            {
                validationOptions |= EthernetValidationOptions.IsNX5000;
            }

            return validationOptions;
        }

        /// <summary>
        /// Example: a non-redundant NX3030 that is not index 0, on NET 1, gets SupportEmptyGateway,
        /// AlwaysEnabled and SupportDhcp. An NX5000 primary CPU on NET 2 gets SupportEmptyGateway,
        /// SupportSwitchoverOnFail, SupportSameSubnet and SupportIpMethod.
        /// </summary>
        public static EthernetValidationOptions CreateOptions(IDeviceIdentification deviceIdentification, bool isNet1, bool isNX5000, RedundancyInfoEnum redundantInfo)
        {
            // Index -1 passes this check, so modules outside the version scheme still receive the
            // full flag set below.
            if (EthernetSelector.IsVersion0(deviceIdentification))
            {
                return EthernetValidationOptions.None;
            }

            var cpuRedundancyPrimary = redundantInfo == RedundancyInfoEnum.PrimaryCpu;
            var cpuRedundancySecondary = redundantInfo == RedundancyInfoEnum.SecondaryCpu;
            var cpuRedundancyPrimaryOrSecondary = cpuRedundancyPrimary || cpuRedundancySecondary;
            var deviceModuleIsNX3020 = NextoModule.NX3020.IsDevice(deviceIdentification);
            var deviceModuleIsNX3030 = NextoModule.NX3030.IsDevice(deviceIdentification);
            var deviceModuleIsNX5100 = NextoModule.NX5100.IsDevice(deviceIdentification);
            var deviceModuleIsNX5101 = NextoModule.NX5101.IsDevice(deviceIdentification);
            var deviceModuleIsNX5100Or5101 = deviceModuleIsNX5100 || deviceModuleIsNX5101;
            var validationOptions = EthernetValidationOptions.None;

            validationOptions |= EthernetValidationOptions.SupportEmptyGateway;

            if (isNet1)
            {
                validationOptions |= EthernetValidationOptions.AlwaysEnabled;
            }

            // NX3020 and NX3030 are always enabled on every interface, not only on NET 1.
            if (deviceModuleIsNX3020 || deviceModuleIsNX3030)
            {
                validationOptions |= EthernetValidationOptions.AlwaysEnabled;
            }

            // DHCP requires all three: the module is not NX5000, NX5100 or NX5101; the interface
            // is NET 1; and the CPU has no redundancy role.
            bool canEditNetworkSettings = !isNX5000 && !deviceModuleIsNX5100Or5101;
            if (canEditNetworkSettings && isNet1 && !cpuRedundancyPrimaryOrSecondary)
            {
                validationOptions |= EthernetValidationOptions.SupportDhcp;
            }

            // Only the primary CPU gets switchover. For a secondary CPU, the redundancy role only
            // removes DHCP.
            if (cpuRedundancyPrimary)
            {
                validationOptions |= EthernetValidationOptions.SupportSwitchoverOnFail;
            }

            if (isNX5000)
            {
                validationOptions |= EthernetValidationOptions.SupportSameSubnet;
            }

            if (isNX5000)
            {
                validationOptions |= EthernetValidationOptions.SupportIpMethod;
            }

            return validationOptions;
        }

        /// <summary>
        /// Passes isNX5000 as false, so the NX5000 flags depend on this argument and not on the
        /// identification given.
        /// </summary>
        public static EthernetValidationOptions CreateOptionsForNonRedudantCpuAndNet1(IDeviceIdentification deviceIdentification)
        {
            return CreateOptions(deviceIdentification, isNet1: true, false, RedundancyInfoEnum.None);
        }
    }
}
