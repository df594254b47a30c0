/*
 * Provides one look per supported Nexto module type; each look recognizes identifications for its
 * type's device id and collects devices through NextoDeviceHelper.GetNextoModulesFrom. Matching
 * goes through NextoDeviceHelper.IsNextoModule, so the NX5001 id is checked with its own value
 * while the other ids share a common one. NX5001Buffer is a device buffer built from the NX5001
 * look's test.
 */
namespace Evsatro.Devices
{
    using _3S.ElreVia.Core.Device;
    using CodeObject;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using NetExtensions;


    /// A Nexto device which can be part of a Nexto system.
    public static class NextoModule
    {
        public static NextoModuleLook NX3008 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX3008.DeviceIdentificationId);
        public static NextoModuleLook NX3020 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX3020.DeviceIdentificationId);
        public static NextoModuleLook NX3030 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX3030.DeviceIdentificationId);

        public static NextoModuleLook NX4000 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX4000.DeviceIdentificationId);
        public static NextoModuleLook NX4010 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX4010.DeviceIdentificationId);
        public static NextoModuleLook NX5000 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId);
        public static NextoModuleLook NX5001 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX5001.DeviceIdentificationId);
        public static NextoModuleLook NX5100 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX5100.DeviceIdentificationId);
        public static NextoModuleLook NX5101 { get; } = new NextoModuleLook(Evsatro.Devices.ShapeControllers.Modules.NX5101.DeviceIdentificationId);

        /// <summary>
        /// Must stay after NX5001, because static initializers run in textual order and the method
        /// group is bound to NX5001 when this line runs.
        /// </summary>
        public static IDeviceManagerBuffer NX5001Buffer { get; } = AP.DeviceManager.CreateDeviceBuffer(NX5001.IsDevice);
    }

    /// A device look for a single Nexto device.
    public class NextoModuleLook : DeviceLook
    {
        public string DeviceId { get; }

        /// <summary>
        /// The predicate captures deviceId and compares it case-insensitively through
        /// IsNextoModule; DeviceId exposes the same id to callers.
        /// </summary>
        public NextoModuleLook(string deviceId) : base(
            devIdent => NextoDeviceHelper.IsNextoModule(devIdent, deviceId),
            NextoDeviceHelper.GetNextoModulesFrom)
        {
            NetExtensions.Contracts.RequireArgNotNull(deviceId, nameof(deviceId));
            this.DeviceId = deviceId;
        }
    }
}
