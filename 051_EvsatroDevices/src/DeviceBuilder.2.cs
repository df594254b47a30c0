/*
 * Keeps a static registry of device prototypes and turns ids, type names, shapes or stored data
 * into device instances bound to a configuration. The static constructor fills the registry by
 * reflection over this assembly and registers license permissions; AddExternalAssembly and
 * AddRepositoryDeviceInformation extend it later. Lookups scan the shared _deviceList in
 * registration order, and the single-result ones return the first match or null, while
 * CpusCollection caches the CPU subset of that list. The Create methods end in
 * CreateDeviceFromData, which finds the prototype matching the data, gives its shape the data's
 * UniqueId, obtains the specific device for that shape and reapplies deletion protection when the
 * data carries it. DeviceFriendly exists only to reach DeviceBase's static shape helpers from
 * here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using _3S.ElreVia.Core.Device;
using Nevron.Diagram;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.ShapeControllers.CompactPlcs;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Utilities;

namespace Evsatro.Devices
{
    /// <summary>
    /// Constructs the devices given the data.
    /// </summary>
    public static class DeviceBuilder
    {
        /// <summary>
        /// Create the device list.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Needs to explicitly add static items at initialization")]
        static DeviceBuilder()
        {
            // Assigned here because a getter-only auto-property can only be set in a constructor;
            // the array is wrapped, so callers cannot change the two values through the
            // collection.
            TargetVendorIds = new ReadOnlyCollection<string>(new[] { "1026", "160E" });

            // Must exist before the reflection scan on the next line, which appends to it;
            // DeviceList and every lookup below read this same list.
            _deviceList = new List<DeviceBase>();
            // Registers one prototype for each concrete, non-nested DeviceBase type of this
            // assembly, subject to the filters in AddDeviceBaseFromAssembly.
            AddDeviceBaseFromAssembly(typeof(DeviceBuilder).Assembly);

            //CompactPlc XP300
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP300.DeviceIdentificationId, "Professional") { });
            // Each device in this block is registered by its DeviceIdentificationId and again by a
            // string id beginning with one of the two TargetVendorIds values, once for each
            // license name listed for it.
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A300", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A300", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A300", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A300", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A300", "Professional") { });
            //CompactPlc XP315
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP315.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A315", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A315", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A315", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A315", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A315", "Professional") { });
            //CompactPlc XP325
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP325.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP325.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP325.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP325.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP325.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A325", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A325", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A325", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A325", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A325", "Professional") { });
            //CompactPlc XP340
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP340.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP340.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP340.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP340.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(ShapeControllers.CompactPlcs.XP340.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A340", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A340", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A340", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A340", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A340", "Professional") { });
            //NX3003
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3003.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3003.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3003.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3003.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3003.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A003", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A003", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A003", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A003", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A003", "Professional") { });
            //NX3004
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3004.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3004.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3004.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3004.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3004.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A004", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A004", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A004", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A004", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A004", "Professional") { });
            //NX3005
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3005.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3005.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3005.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3005.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3005.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A005", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A005", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A005", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A005", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A005", "Professional") { });
            //NX3010
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3010.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3010.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3010.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3010.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3010.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A010", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A010", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A010", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A010", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A010", "Professional") { });
            //NX3020
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3020.DeviceIdentificationId, "Advanced") { });
            // NX3020 gets four license names and no Lite entry, and NX3030 below gets only
            // Advanced and Professional, so only those license names are registered for them.
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3020.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3020.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3020.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A020", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A020", "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A020", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A020", "BigProgram") { });
            //NX3030
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3030.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX3030.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A030", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("1026 A030", "Professional") { });
            //NX5100
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5100.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5100.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5100.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5100.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5100.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A100", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A100", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A100", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A100", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A100", "Professional") { });
            //NX5101
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5101.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5101.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5101.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5101.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5101.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A101", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A101", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A101", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A101", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A101", "Professional") { });
            //NX5110
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Professional") { });
            //NX5110NJ
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110NJ.DeviceIdentificationId, "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110NJ.DeviceIdentificationId, "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110NJ.DeviceIdentificationId, "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110NJ.DeviceIdentificationId, "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed(NX5110NJ.DeviceIdentificationId, "Professional") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Lite") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Basic") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "BigProgram") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Advanced") { });
            LicensePermissions.AddDevicesAllowedByLicense(new DeviceAllowed("160E A110", "Professional") { });
        }

        #region fields

        // The CPU array is built on first read of CpusCollection and rebuilt on the next read
        // after AddExternalAssembly; devices added later through AddRepositoryDeviceInformation
        // are left out if CpusCollection was read before they were added.
        private static ICpuBase[] _cpus;
        /// <summary>
        /// Shared registry of prototypes, filled at static construction and later by
        /// AddExternalAssembly and AddRepositoryDeviceInformation; RemoveDeviceBase replaces it
        /// with a new list rather than editing it.
        /// </summary>
        private static List<DeviceBase> _deviceList;
        /// <summary>
        /// Holds only the most recent assembly given to AddExternalAssembly; prototypes from
        /// earlier ones stay in _deviceList but the assembly itself is no longer reported.
        /// </summary>
        private static Assembly _externalAssembly;

        #endregion fields

        #region properties

        /// <summary>
        /// List of all available devices.
        /// </summary>
        public static ReadOnlyCollection<DeviceBase> DeviceList
        {
            // ReadOnlyCollection wraps the list without copying it, so a returned collection shows
            // later additions; after RemoveDeviceBase swaps in a new list, a collection obtained
            // earlier keeps showing the old one.
            get { return new ReadOnlyCollection<DeviceBase>(_deviceList); }
        }

        /// <summary>
        /// Collection of CPUs.
        /// </summary>
        public static IReadOnlyCollection<ICpuBase> CpusCollection { get { return _cpus ?? (_cpus = DeviceList.OfType<ICpuBase>().ToArray()); } }

        /// <summary>
        /// Collection of device ids which are considered as target.
        /// </summary>
        public static IReadOnlyCollection<string> TargetVendorIds { get; }

        /// <summary>
        /// Null until AddExternalAssembly is called.
        /// </summary>
        public static Assembly ExternalAssembly { get { return _externalAssembly; } }

        #endregion properties

        #region public methods

        /// <summary>
        /// Returns a CPU from a give device info.
        /// </summary>
        /// <param name="cpuDeviceId">DeviceId.</param>
        /// <returns>the CPU corresponding to the device id.</returns>
        public static ICpuBase GetCpuBaseFromId(string cpuDeviceId)
        {
            // Ordinal comparison is case-sensitive, so ids differing only in letter case do not
            // match; a null id matches only a CPU whose DeviceId is also null.
            var compare = StringComparer.Ordinal;
            // Returns the first CPU in registration order with that DeviceId, or null when none
            // matches.
            return CpusCollection.FirstOrDefault(cpu => compare.Equals(cpu.DeviceId, cpuDeviceId));
        }

        /// <summary>
        /// Returns a CPU from a give Target Info.
        /// </summary>
        /// <param name="targetDeviceId">TargetId.</param>
        /// <returns>the CPU corresponding to the target id.</returns>
        public static ICpuBase GetCpuBaseFromTargetId(string targetDeviceId)
        {
            var compare = StringComparer.Ordinal;
            // Same search as GetCpuBaseFromId but on TargetId; the first CPU in registration order
            // wins if several share a TargetId.
            return CpusCollection.FirstOrDefault(cpu => compare.Equals(cpu.TargetId, targetDeviceId));
        }

        /// <summary>
        /// Registers the prototypes of another assembly after the built-in ones, so when both would
        /// match, first-match lookups find the built-in device.
        /// </summary>
        public static void AddExternalAssembly(Assembly assembly)
        {
            _externalAssembly = assembly;
            AddDeviceBaseFromAssembly(assembly);
            // Cleared only after the new prototypes are in the list, so the next CpusCollection
            // read rebuilds the cached CPU array including any CPUs from this assembly.
            _cpus = null;
        }

        /// <summary>
        /// Determines whether device is a target.
        /// </summary>
        /// <param name="deviceIdentification">Device identification.</param>
        /// <returns>TRUE if target, otherwise FALSE.</returns>
        public static bool DeviceIsTarget(IDeviceIdentification deviceIdentification)
        {
            // A device counts as a target only when its Type equals 4096; any other value gives
            // false.
            return deviceIdentification.Type.Equals(4096);
        }

        /// <summary>
        /// Marks a device against deletion in two places, the shape's protection mask and the
        /// data's attributes; Shape and Data must both be set before calling.
        /// </summary>
        public static void ProtectFromDelete(DeviceBase device)
        {
            // Builds a new NAbilities from the existing mask with bit 2048 added, keeping every
            // protection already set on the shape.
            device.Shape.Protection = new NAbilities(device.Shape.Protection.Mask | (AbilitiesMask)2048);
            // Stored in the data so that ApplyDeviceAttributes calls this method again when a
            // device is rebuilt from that data, putting the protection back on the new shape.
            device.Data.Attributes |= DeviceAttributes.PreventDeletion;
        }

        /// <summary>
        /// Add device information coming from repository.
        /// </summary>
        /// <param name="name">Name of the device.</param>
        /// <param name="desc">Complete description of the device.</param>
        /// <param name="slots">Number of slot availale.</param>
        /// <param name="deviceId">Device Id of the device.</param>
        /// <param name="deviceType">Device Type of the device.</param>
        /// <param name="deviceCategory">Device categories of the device.</param>
        /// <param name="deviceVersion">Device version of the device.</param>
        public static void AddRepositoryDeviceInformation(string name, string desc, uint slots, string deviceId, int deviceType, int[] deviceCategory, string deviceVersion)
        {
            // Entries without an id are dropped, since the registry and every id lookup key on
            // DeviceId.
            if (string.IsNullOrEmpty(deviceId))
            {
                return;
            }

            // Unknown ids get a new GenericDevice prototype appended to the registry; name, desc
            // and slots are only used when creating it, so they come from the first entry for an
            // id and are never updated.
            var device = FindDeviceById(deviceId);
            if (null == device)
            {
                device = new GenericDevice(deviceId, name, desc, slots);
                _deviceList.Add(device);
            }

            // Type, categories and version are replaced when the device has no version yet or the
            // new one is higher by component-wise Version comparison, e.g. 1.10.0 replaces 1.2.0
            // though as text it sorts lower; equal or lower versions change nothing. The right
            // side is skipped when the stored version is empty, so the first entry is taken
            // whatever its version string; afterwards Version's constructor throws on a null or
            // unparsable deviceVersion.
            if (string.IsNullOrEmpty(device.DeviceVersion) ||
                new Version(deviceVersion) > new Version(device.DeviceVersion))
            {
                device.DeviceType = deviceType;
                device.DeviceCategory = deviceCategory;
                device.DeviceVersion = deviceVersion;
            }
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <param name="shape">Shape attach to the device.</param>
        /// <param name="configuration">Current configuration of the session.</param>
        /// <returns>The device or null if none.</returns>
        public static DeviceBase GetDevice(NShape shape, Configuration
            configuration)
        {
            // A rectangle is taken as a part drawn inside a device group, so its parent's parent
            // is used as the device shape; if that node is not an NGroup, shape becomes null and
            // the lookup below runs with null.
            if (shape != null && shape is NRectangleShape)
                shape = ((NDiagramNode)shape).ParentNode.ParentNode as NGroup;


            // First prototype in registration order whose IsShapeOfType accepts the shape; null
            // means the shape belongs to no registered device.
            DeviceBase device = FindDevice(shape);
            if (device == null)
            {
                return null;
            }

            // Turns the prototype into the device object for this particular shape; name and data
            // are then set on that object, not on the prototype.
            var specificDevice = DeviceFriendly.GetDeviceOfShape(device, shape);

            // The device's name follows the shape's Name.
            DeviceFriendly.SetDeviceName(specificDevice, shape.Name);

            // Without a configuration the device keeps whatever Data GetDeviceOfShape gave it;
            // with one, the data stored under the shape's UniqueId replaces it.
            if (configuration != null)
            {
                specificDevice.Data = configuration.GetDevice(specificDevice.Shape.UniqueId);
            }

            return specificDevice;
        }

        /// <summary>
        /// Creates the device.
        /// </summary>
        /// <param name="id">Device Id.</param>
        /// <param name="deviceUniqueId">UniqueId of the device.</param>
        /// <param name="configuration">Configuration.</param>
        /// <returns>The device instance, or null if not created.</returns>
        public static DeviceBase CreateDeviceFromId(string id, Guid deviceUniqueId, Configuration configuration)
        {
            // Null or empty ids give null without searching.
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            // Exact ordinal DeviceId match over all prototypes, including those added from the
            // repository.
            var device = FindDeviceById(id);

            if (device == null)
            {
                return null;
            }

            // The registered device found by id is used directly, whatever its Name.
            return CreateDeviceFromDeviceBase(device, deviceUniqueId, configuration);
        }

        /// <summary>
        /// Rebuilds a device around existing data: finds the prototype whose data type or generic
        /// TypeId matches, ties the shape to the data's UniqueId and reapplies stored attributes;
        /// null data or data no prototype accepts gives null.
        /// </summary>
        public static DeviceBase CreateDeviceFromData(DeviceDataBase deviceData)
        {
            if (deviceData == null)
            {
                return null;
            }

            var device = FindDevice(deviceData);

            if (device == null)
            {
                return null;
            }

            var shape = device.Shape;
            // The shape gets the data's UniqueId before GetDeviceOfShape, so the resulting device
            // is keyed to the same id as its data in the configuration.
            shape.UniqueId = deviceData.UniqueId;

            var result = DeviceFriendly.GetDeviceOfShape(device, shape);
            // The data passed in is attached as given; unlike GetDevice, nothing is looked up in a
            // configuration.
            result.Data = deviceData;
            // Must follow the Data assignment, since ApplyDeviceAttributes reads the attributes
            // from Data.
            ApplyDeviceAttributes(result);

            return result;
        }

        /// <summary>
        /// Creates the device.
        /// </summary>
        /// <param name="typeName">Type name.</param>
        /// <param name="deviceUniqueId">UniqueId of the device.</param>
        /// <param name="configuration">Configuration.</param>
        /// <returns>The device instance, or null if not created.</returns>
        public static DeviceBase CreateDeviceFromTypeName(string typeName, Guid deviceUniqueId, Configuration configuration)
        {
            // Matches a generic device by exact Name and any other by the end of its full type
            // name, as done in the string overload of FindDevice below.
            var device = FindDevice(typeName);

            if (device == null)
            {
                return null;
            }

            return CreateDeviceFromDeviceBase(device, deviceUniqueId, configuration);
        }

        /// <summary>
        /// Creates the device.
        /// </summary>
        /// <param name="deviceBase">DeviceBase.</param>
        /// <param name="deviceUniqueId">UniqueId of the device.</param>
        /// <param name="configuration">Configuration.</param>
        /// <returns>The device instance, or null if not created.</returns>
        public static DeviceBase CreateDeviceFromDeviceBase(DeviceBase deviceBase, Guid deviceUniqueId, Configuration configuration)
        {
            // Looks for data already stored under this UniqueId; when found it is restored and
            // reused, so the same id gives back the same settings instead of fresh defaults.
            // configuration must not be null here, unlike in GetDevice.
            var data = configuration.GetDevice(deviceUniqueId, false);

            if (data != null)
            {
                configuration.RestoreDevice(data);
            }
            else
            {
                // New data is built through a constructor taking a Guid and a Configuration, so
                // the DeviceDataType of any prototype used here needs one or Activator throws.
                data =
                    Activator.CreateInstance(deviceBase.DeviceDataType, new object[] { deviceUniqueId, configuration })
                        as DeviceDataBase;

                // Generic data records which generic prototype it belongs to; without this TypeId,
                // FindDevice(data) could not tell one repository device from another.
                if (typeof(GenericDeviceData).IsAssignableFrom(data.GetType()))
                    (data as GenericDeviceData).TypeId = deviceBase.DeviceId;

                // Adding the new data to the configuration means a later call with the same
                // UniqueId takes the restore branch above.
                configuration.AddDevice(data);
            }

            // The prototype is found again from the data rather than reusing deviceBase; for
            // generic data this works through the TypeId set above.
            return CreateDeviceFromData(data);
        }

        /// <summary>
        /// Gets the data type for shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>the type of the DeviceData.</returns>
        public static Type GetDataTypeForShape(NShape shape)
        {
            var device = FindDevice(shape);

            // Null when no prototype accepts the shape; unlike GetDevice, a rectangle is not
            // mapped to its group first.
            return device != null ? device.DeviceDataType : null;
        }

        /// <summary>
        /// Gets the devices by category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns>Devices of a given category.</returns>
        public static DeviceBase[] GetDevicesByCategory(int category)
        {
            var list = new List<DeviceBase>();
            // Collects every match in registration order; the result is an empty array when no
            // device has the category.
            foreach (var device in _deviceList)
            {
                if (DeviceCategories.HasCategory(device.Categories, category))
                {
                    list.Add(device);
                }
            }

            return list.ToArray();
        }

        public static DeviceBase GetDeviceByName(string deviceName)
        {
            foreach (var device in _deviceList)
            {
                // String == compares ordinally and case-sensitively; the first prototype with the
                // name is returned, and null when none matches or the list is empty.
                if (device.Name == deviceName)
                {
                    return device;
                }
            }

            return null;
        }

        /// <summary>
        /// Find device from DeviceId.
        /// </summary>
        /// <param name="deviceId">Device Id.</param>
        /// <returns>The device, or null if none.</returns>
        public static DeviceBase FindDeviceById(string deviceId)
        {
            // Null or empty ids return null at once, which also keeps deviceId.Equals from being
            // called on null; otherwise the first prototype whose DeviceId matches ordinally is
            // returned.
            return string.IsNullOrEmpty(deviceId)
                ? default(DeviceBase)
                : _deviceList.Find(device => deviceId.Equals(device.DeviceId, StringComparison.Ordinal));
        }

        public static void RemoveDeviceBase(Type deviceBaseType)
        {
            // Removes prototypes whose runtime type is exactly deviceBaseType, so instances of its
            // subclasses stay; a type with no prototype leaves the contents unchanged.
            _deviceList = _deviceList.Where(x => !x.GetType().Equals(deviceBaseType)).ToList();
        }

        /// <summary>
        /// Finds the device from Data.
        /// </summary>
        /// <param name="data">Device Data.</param>
        /// <returns>Device instance.</returns>
        public static DeviceBase FindDevice(DeviceDataBase data)
        {
            // First prototype in registration order that accepts the data. data must not be null,
            // since data.GetType() is called for prototypes not using GenericDeviceData;
            // CreateDeviceFromData checks this first.
            return _deviceList.Find(
                device =>
                {
                    // Prototypes whose DeviceDataType is GenericDeviceData share one data type, so
                    // they are told apart by the TypeId written into the data; a prototype with a
                    // null DeviceDataType goes to the type check below, which then fails.
                    if (device.DeviceDataType == null ? false : device.DeviceDataType.Equals(typeof(GenericDeviceData)))
                    {
                        var typedData = data as GenericDeviceData;
                        if (typedData != null)
                        {
                            // For example, generic data whose TypeId equals one repository
                            // device's DeviceId matches only that prototype and is rejected by
                            // every other generic one.
                            return typedData.TypeId == device.DeviceId;
                        }
                    }

                    // Exact type equality, so data of a subclass of a prototype's data type does
                    // not match that prototype; non-generic data reaching a generic prototype also
                    // fails here.
                    return data.GetType().Equals(device.DeviceDataType);

                }
                );
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Adds the device base from an assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        private static void AddDeviceBaseFromAssembly(Assembly assembly)
        {
            // GetTypes loads every type of the assembly and throws ReflectionTypeLoadException if
            // any cannot be loaded, in which case nothing from that assembly is added.
            var deviceTypes = assembly.GetTypes();

            foreach (var type in deviceTypes)
            {
                // Abstract types cannot be instantiated, nested ones such as DeviceFriendly are
                // left out, and GenericDevice types are skipped because those are created per
                // repository entry in AddRepositoryDeviceInformation.
                if (type.IsAbstract || type.IsNested || !typeof(DeviceBase).IsAssignableFrom(type) ||
                    typeof(GenericDevice).IsAssignableFrom(type))
                {
                    continue;
                }

                // Each accepted type needs a public parameterless constructor for Activator; the
                // instance becomes the shared prototype that lookups return and from which devices
                // are derived.
                var specificDevicePrototypeInstance = Activator.CreateInstance(type) as DeviceBase;

                // Prototypes in category 49200 or 49100 are only registered when they declare a
                // data type.
                if ((specificDevicePrototypeInstance.GetIsCategory(49200) ||
                     specificDevicePrototypeInstance.GetIsCategory(49100)) &&
                    specificDevicePrototypeInstance.DeviceDataType == null)
                {
                    continue;
                }
                // NX5002 is never registered by this scan, so lookups here do not return it from
                // this assembly.
                if (specificDevicePrototypeInstance is NX5002)
                    continue;
                // Added in the order GetTypes returns them, which decides the prototype
                // first-match lookups find.
                _deviceList.Add(specificDevicePrototypeInstance);
            }
        }

        /// <summary>
        /// Apply the device attributes on a device instance.
        /// </summary>
        /// <param name="device">Device instance.</param>
        private static void ApplyDeviceAttributes(DeviceBase device)
        {
            // avoid exception at initialization when Data is null
            if (device.Data == null)
            {
                return;
            }

            // Only PreventDeletion is acted on; other attribute bits are left alone.
            if ((device.Data.Attributes & DeviceAttributes.PreventDeletion) == DeviceAttributes.PreventDeletion)
            {
                ProtectFromDelete(device);
            }
        }

        /// <summary>
        /// Finds the device from its shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>Device instance.</returns>
        private static DeviceBase FindDevice(NShape shape)
        {
            // First prototype whose IsShapeOfType accepts the shape; when several accept it,
            // registration order decides.
            return _deviceList.Find(device => device.IsShapeOfType(shape));
        }

        /// <summary>
        /// Finds the device from its type name.
        /// </summary>
        /// <param name="typeName">Type name.</param>
        /// <returns>Device instance.</returns>
        private static DeviceBase FindDevice(string typeName)
        {
            // Generic devices compare their Name exactly; other prototypes match when their full
            // type name ends with typeName, so a short class name matches its namespaced type, and
            // a suffix shared by several types picks the first registered.
            return _deviceList.Find(
                device => device is GenericDevice
                    ? device.Name.Equals(typeName, StringComparison.Ordinal)
                    : device.GetType().FullName.EndsWith(typeName, StringComparison.Ordinal));
        }

        /// <summary>
        /// Derives from DeviceBase so code inside it can call DeviceBase's static GetDeviceOfShape
        /// and SetDeviceName; the builder uses it only through these static members and never
        /// creates an instance.
        /// </summary>
        private class DeviceFriendly : DeviceBase
        {
            /// <summary>
            /// Protected inside a private class, so only derived types can call it; the nested-type
            /// filter in AddDeviceBaseFromAssembly also keeps this class out of the registry.
            /// </summary>
            protected DeviceFriendly()
                : base(new int[1], "DeviceFriendly", "DeviceFriendly")
            {
            }

            /// <summary>
            /// new hides the inherited member of the same name and forwards the call, giving the
            /// enclosing builder an entry point it can reach.
            /// </summary>
            public new static DeviceBase GetDeviceOfShape(DeviceBase device, NShape shape)
            {
                return DeviceBase.GetDeviceOfShape(device, shape);
            }

            /// <summary>
            /// Forwards to DeviceBase.SetDeviceName; GetDevice ignores the returned device.
            /// </summary>
            public new static DeviceBase SetDeviceName(DeviceBase device, string name)
            {
                return DeviceBase.SetDeviceName(device, name);
            }

            /// <summary>
            /// Empty, since no DeviceFriendly instance is created whose connections would need
            /// restoring.
            /// </summary>
            public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
            {
            }
        }
        #endregion private methods
    }
}
