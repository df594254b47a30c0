/*
 * Keeps the device catalogue as a fixed read-only list and answers lookups on it: devices by type,
 * modules by family, a device by ID, and the family of a module ID or a CPU target ID. The ID
 * index is built on first use, while the target-to-family map is built in the constructor from the
 * CPU devices. Both maps use the shared device-ID comparer. A null or unknown ID gives Guid.Empty
 * instead of throwing.
 */
namespace Evsatro.DiagramEditor.RenrabexDevices
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using CommunityToolkit.Diagnostics;

    using CodeObject;

    using DevicesShapeControllers.DevicesBase;

    using NetExtensions;

    using Evsatro.Devices;
    using Evsatro.DiagramEditor.VickieDevices;

    using ICpuBase = Evsatro.Devices.ShapeControllers.DevicesBase.ICpuBase;
    using TypeGuidAttribute = _3S.ElreVia.Core.Components.TypeGuidAttribute;

    [TypeGuid("{F626FEBC-5E2F-4681-AC4E-FE2D0ED9561F}")]
    internal class NextoDevicesManager : INextoDevicesManager
    {
        /// <summary>
        /// Shared by both maps, so module-ID and target-ID lookups use the same equality rule as
        /// other device-ID comparisons.
        /// </summary>
        private static readonly StringComparer DeviceIdCompare = DeviceIdentificationEqualityComparer.StrCmp;
        private readonly Lazy<IDictionary<string, IDeviceBase>> lazyDevicesById;
        private readonly IDictionary<string, Guid> familiesByTargetId;

        /// <summary>
        /// The default catalogue is every entry of DeviceBuilder.DeviceList that implements
        /// IDeviceBase.
        /// </summary>
        public NextoDevicesManager() : this(DeviceBuilder.DeviceList.OfType<IDeviceBase>())
        {
        }

        public NextoDevicesManager(IEnumerable<IDeviceBase> devices)
        {
            Guard.IsNotNull(devices, nameof(devices));

            Devices = devices.ToReadOnlyCollection();
            // The ID index waits until DevicesById is first read. The family map on the next line
            // is built at once and reads Devices, so Devices must already be assigned.
            lazyDevicesById = new Lazy<IDictionary<string, IDeviceBase>>(CreateDevicesById);
            familiesByTargetId = CreateFamiliesByTargetId();
        }

        public IList<IDeviceBase> Devices { get; }

        public IDictionary<string, IDeviceBase> DevicesById => lazyDevicesById.Value;

        public TDevice GetDevice<TDevice>()
            where TDevice : IDeviceBase
        {
            // Returns the first match in catalogue order, or default when nothing matches.
            return GetDevicesOf<TDevice>().FirstOrDefault();
        }

        public IEnumerable<TDevice> GetDevicesOf<TDevice>()
            where TDevice : IDeviceBase
        {
            return Devices.OfType<TDevice>();
        }

        public IEnumerable<TModule> GetModulesOf<TModule>(Guid family)
            where TModule : IModuleBase
        {
            return GetDevicesOf<TModule>().Where(moduleBase => moduleBase.Family == family);
        }

        public Guid GetModuleFamily(string moduleId)
        {
            if (moduleId == null)
            {
                return Guid.Empty;
            }

            // Guid.Empty also covers an unknown ID and an ID whose device is not a module.
            return DevicesById.TryGetValue(moduleId, out var module) && module is IModuleBase moduleBase ? moduleBase.Family : Guid.Empty;
        }

        public Guid GetTargetFamily(string targetId)
        {
            return targetId == null ? Guid.Empty : familiesByTargetId.TryGetValue(targetId, out var family) ? family : Guid.Empty;
        }

        private IDictionary<string, IDeviceBase> CreateDevicesById()
        {
            // Devices with a null, empty or whitespace ID are left out. Two devices whose IDs are
            // equal under the comparer make ToDictionary throw, and that exception appears on the
            // first DevicesById access.
            return new ReadOnlyDictionary<string, IDeviceBase>(Devices.Where(d => !string.IsNullOrWhiteSpace(d.DeviceId)).ToDictionary(d => d.DeviceId, DeviceIdCompare));
        }

        private IDictionary<string, Guid> CreateFamiliesByTargetId()
        {
            var familiesByTargetId = new Dictionary<string, Guid>(DeviceIdCompare);
            foreach (var cpu in GetDevicesOf<ICpuBase>())
            {
                // Because this assigns through the indexer, a later CPU with the same target ID
                // replaces the earlier family instead of throwing.
                familiesByTargetId[cpu.TargetId] = cpu.Family;
            }
            return familiesByTargetId.ToReadOnlyDictionary();
        }
    }
}
