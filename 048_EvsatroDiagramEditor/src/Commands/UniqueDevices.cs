namespace Evsatro.DiagramEditor.Commands
{
    using System.Diagnostics.CodeAnalysis;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices;
    using Evsatro.Utilities;

    /// <summary>
    /// Rules for the add device command.
    /// <see cref="Evsatro.DiagramEditor.Plugin.ExtensionBasedPlugin.OnObjectAdding"/>.
    /// </summary>
    internal static class UniqueDevices
    {
        /// <summary>
        /// Determines if a new child can be added to a device.
        /// </summary>
        /// <param name="device">The device where the object will be added.</param>
        /// <returns>True when it is allowed to add the device.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        public static bool CanAddNewChild(IDeviceObject device)
        {
            // A null parent puts no limit on adding.
            if (device == null)
            {
                return true;
            }

            var categories = device.DeviceInfo.Categories;

            var isPlc = DeviceCategories.HasCategory(
                categories,
                DeviceCategories.PlcCategories);

            // Category 43000 is counted as the PLC count below, and 40064 as the CPU count.
            var isBusMaster = DeviceCategories.HasCategory(
                categories,
                43000);

            var isCpu = DeviceCategories.HasCategory(
                categories,
                40064);

            // Only PLC, bus master or CPU devices limit their children; any other parent always
            // accepts children.
            if (isPlc || isBusMaster || isCpu)
            {
                var projectHandle = device.MetaObject.ProjectHandle;
                var plcCount = CoDeSysDeviceHelper.CountDevices(projectHandle, 43000);
                var cpuCount = CoDeSysDeviceHelper.CountDevices(projectHandle, 40064);

                // A bus master never takes new children; a PLC is blocked once any CPU exists, and
                // a CPU once any 43000 device exists.
                if ((isPlc && cpuCount >= 1)
                    || (isCpu && plcCount >= 1)
                    || isBusMaster)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines if a new device can be added.
        /// </summary>
        /// <param name="parentStub">Reference to the device.</param>
        /// <param name="device">Device that will be added.</param>
        /// <returns>True when it is allowed to add the device.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "False positive")]
        public static bool CanAddNewDevice(IMetaObjectStub parentStub, IDeviceObject device)
        {
            // Special case: hidden device should be added always
            if (device is IHiddenObject)
            {
                // Hidden devices bypass every rule below.
                return true;
            }

            // Throws when parentStub is null, unless the device was hidden.
            var projectHandle = parentStub.ProjectHandle;
            var categories = device.DeviceInfo.Categories;
            var isPlc = DeviceCategories.HasCategory(
                categories,
                DeviceCategories.PlcCategories);

            // This check uses category 40064, the same number used for CPU above.
            var isBusMaster = DeviceCategories.HasCategory(
                categories,
                40064);

            // The counts are only taken for PLC devices; elsewhere both stay 0.
            var plcCount = isPlc
                ? CoDeSysDeviceHelper.CountDevices(projectHandle, 4096)
                : 0;

            var cpuCount = isPlc
                ? CoDeSysDeviceHelper.CountDevices(projectHandle, 4102)
                : 0;

            // A second target device is allowed only when the multiple-target option is on.
            if (isPlc && ((plcCount >= 1) || (cpuCount >= 1)))
            {
                return ConfigurationOptions.AllowMultipleTargetDevices.Value;
            }
            else if (isBusMaster)
            {
                // Allowed only when the parent has no bus device yet, so there is at most one per
                // parent.
                return AP.NextoSystem.GetBusDeviceFrom(parentStub) == null;
            }

            return true;
        }

        /// <summary>
        /// Determines if a device can be delete or copied.
        /// </summary>
        /// <param name="device">Device to be copied ou deleted.</param>
        /// <returns>True if the device can be deleted.</returns>
        public static bool CanDeleteOrCopyDevice(IDeviceObject device)
        {
            // Null is refused, unlike in CanAddNewChild where null is allowed.
            if (device == null)
            {
                return false;
            }

            // Target, CPU, bus and module devices can never be deleted or copied.
            return !(AP.NextoSystem.Looks.Target.IsDevice(device)
                     || AP.NextoSystem.Looks.Cpu.IsDevice(device)
                     || AP.NextoSystem.Looks.Bus.IsDevice(device)
                     || NextoDeviceHelper.IsNextoModule(device.DeviceIdentification));
        }
    }
}
