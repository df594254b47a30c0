/*
 * Builds the sorted PLC entries the wizard offers, each bundled with the racks and power supplies
 * of its device family. CreatePlcDeviceDescriptionEntries first indexes the device base list: CPU
 * target IDs to family GUIDs, plus rack entries and power-supply entries grouped by family. It
 * then filters repository descriptions by the caller's predicate and the allowed PLC IDs, and
 * keeps one description per device, the newest version. Each remaining PLC gets an entry built
 * from those family indexes. Its racks are then narrowed by the CPU's supported-rack list and by
 * hot-swap and bus rules.
 */
namespace Evsatro.Forms.Wizard.Entries
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.DeviceObject;
    using CodeBase;
    using CodeBase.Customization.Helpers;
    using CodeBase.Customization.Serializable;
    using CodeBase.Extensions;
    using CodeObject;
    using NetExtensions;
    using Evsatro.Devices;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    internal static class EntryFactory
    {
        public static PlcDescriptionEntry[] CreatePlcDeviceDescriptionEntries(OemWizardPLCSubCategory plcSubCategory, Func<IDeviceDescription, bool> matchPlc, IWizardFeatures wizFeatures)
        {
            NetExtensions.Contracts.RequireArgNotNull(wizFeatures, nameof(wizFeatures));

            var deviceBases = DeviceBuilder.DeviceList;
            var targetFamiliesByTarget = CreateTargetFamiliesByTargetName(deviceBases);
            var allRackEntries = CreateDeviceBaseEntries<RackBase>(deviceBases);
            var racksByFamily = CreateDevicesByFamily(allRackEntries);
            var powerSupplyEntriesByFamily = CreatePowerSupplyEntriesByFamily(deviceBases);

            // A null subcategory allows every wizard PLC ID; otherwise only that subcategory's
            // PLCs are allowed. The set ignores case, so IDs that differ only in letter case still
            // match.
            var plcIds = (plcSubCategory == null
                ? OemWizardHelper.GetWizardPlcIds()
                : plcSubCategory.PLCs.Select(plc => plc.Id)).ToHashSet(StringComparer.OrdinalIgnoreCase);

            bool IsMatchingPlc(IDeviceDescription dd) => plcIds.Contains(dd.DeviceIdentification.Id);

            PlcDescriptionEntry CreatePlcEntry(IDeviceDescription devDesc)
            {
                var deviceIdentification = devDesc.DeviceIdentification;
                var deviceId = deviceIdentification.Id;
                // A target missing from the CPU index gets Guid.Empty, and the lookups below then
                // find nothing unless some family really is Guid.Empty.
                var plcFamilyId = targetFamiliesByTarget.GetValueOrDefault(deviceId);
                // When the features allow no racks for this PLC (a maximum of 0 or less), the
                // family lookup is skipped and the rack list becomes empty on the next line.
                var allRackSupported = wizFeatures.GetMaximumRacksToPlc(deviceIdentification) > 0 ? racksByFamily.GetValueOrDefault(plcFamilyId) : null;
                allRackSupported = allRackSupported ?? System.Array.Empty<DeviceBaseEntry>();
                var allPowerSupplyEntries = powerSupplyEntriesByFamily.GetValueOrDefault(plcFamilyId) ?? System.Array.Empty<DeviceDescriptionEntry>();
                return CreatePlcDescriptionEntry(devDesc, allRackSupported, allPowerSupplyEntries);
            }

            var versionComparer = new DeviceVersionComparer();
            var deviceDescriptionComparer = new DeviceDescriptionEqualityComparer(true);

            // Sorting by version descending before Distinct means the first, and so newest,
            // description of each device (as the comparer groups them) is kept. For example, if
            // versions 1.2 and 1.5 of one PLC both pass the filters, only 1.5 remains.
            return (from devDesc in AP.Deps.DeviceRepository.GetAllDevices().OfType<IDeviceDescription>().Where(matchPlc).Where(IsMatchingPlc)
                        .OrderByDescending(dd => dd.DeviceIdentification.Version, versionComparer)
                        .Distinct(deviceDescriptionComparer)
                    select new
                    {
                        devDesc,
                        deviceEntry = CreatePlcEntry(devDesc)
                    }
                    into a
                    orderby a.deviceEntry
                    select a.deviceEntry)
                .ToArray();
        }

        private static PlcDescriptionEntry CreatePlcDescriptionEntry(IDeviceDescription plcDevDesc, IList<DeviceBaseEntry> allRackEntries, IList<DeviceDescriptionEntry> allPowerSupplyEntries)
        {
            var cpuId = CoDeSysDeviceHelper.GetCpuIdByTargetId(plcDevDesc.DeviceIdentification.Id, false);
            // With no CPU ID for the target, the entry gets neither racks nor power supplies, even
            // if its family has some.
            if (cpuId == null)
            {
                return new PlcDescriptionEntry(plcDevDesc, Enumerable.Empty<DeviceBaseEntry>(), Enumerable.Empty<DeviceDescriptionEntry>());
            }

            // SelectRacksForTarget is an iterator, so its body runs only when the entry enumerates
            // the racks.
            var supportedDeviceEntries = SelectRacksForTarget(plcDevDesc.DeviceIdentification, cpuId, allRackEntries);
            return new PlcDescriptionEntry(plcDevDesc, supportedDeviceEntries, allPowerSupplyEntries);
        }

        private static Dictionary<System.Guid, DeviceDescriptionEntry[]> CreatePowerSupplyEntriesByFamily(IEnumerable<DeviceBase> devicesBases)
        {
            const int powerSupplyType = 40065;
            // Only non-CPU modules whose device data type implements IPowerSupply are considered,
            // and a module is dropped when no newest description exists for type 40065 and its
            // device ID.
            return (from module in devicesBases.OfType<ModuleBase>().Where(module => !(module is ICpuBase)).Where(module => typeof(IPowerSupply).IsAssignableFrom(module.DeviceDataType))
                    select new
                    {
                        module,
                        powerSupplyDevDesc = CoDeSysDeviceHelper.GetNewestDeviceDescription(powerSupplyType, module.DeviceId)
                    }
                    into a
                    where a.powerSupplyDevDesc != null
                    select new
                    {
                        cm = a,
                        powerSupplyEntry = new DeviceDescriptionEntry(a.powerSupplyDevDesc)
                    }
                    into a
                    select new
                    {
                        cp = a,
                        family = ((IHasFamily)a.cm.module)?.Family ?? System.Guid.Empty
                    }
                    into a
                    orderby a.cp.powerSupplyEntry
                    select new
                    {
                        family = a.family,
                        powerSupplyEntry = a.cp.powerSupplyEntry
                    })
                .GroupBy(item => item.family)
                .ToDictionary(g => g.Key, g => g.Select(item => item.powerSupplyEntry).ToArray());
        }

        private static Dictionary<System.Guid, DeviceBaseEntry[]> CreateDevicesByFamily(IEnumerable<DeviceBaseEntry> deviceEntries)
        {
            // Device bases that do not implement IHasFamily are left out; the sort before grouping
            // keeps each family's array in display-text order.
            return (from entry in deviceEntries
                    select new
                    {
                        entry, 
                        deviceFamily = entry.DeviceBase as IHasFamily
                    }
                    into a
                    where a.deviceFamily != null
                    select new
                    {
                        entry = a.entry,
                        family = a.deviceFamily.Family
                    }
                    into a
                    orderby a.entry
                    select new
                    {
                        family = a.family,
                        entry = a.entry
                    })
                .GroupBy(item => item.family)
                .ToDictionary(g => g.Key, g => g.Select(item => item.entry).ToArray());
        }

        private static Dictionary<string, System.Guid> CreateTargetFamiliesByTargetName(IEnumerable<DeviceBase> devicesBases)
        {
            var targetFamiliesByTargetName = new Dictionary<string, System.Guid>();
            foreach (var cpuDeviceBase in devicesBases.OfType<ICpuBase>())
            {
                // A later CPU with the same target ID overwrites an earlier one, so the last one
                // in the device list decides the family.
                targetFamiliesByTargetName[cpuDeviceBase.TargetId] = cpuDeviceBase.Family;
            }

            return targetFamiliesByTargetName;
        }

        private static DeviceBaseEntry[] CreateDeviceBaseEntries<TDeviceBase>(IEnumerable<DeviceBase> devicesBases) where TDeviceBase : DeviceBase
        {
            // The entries are sorted by display text through AbstractDeviceEntry.CompareTo.
            return (from deviceBase in devicesBases.OfType<TDeviceBase>()
                    select new
                    {
                        deviceBase = deviceBase,
                        deviceEntry = new DeviceBaseEntry(deviceBase)
                    }
                    into a
                    orderby a.deviceEntry
                    select a.deviceEntry)
                .ToArray();
        }

        /// <summary>
        /// Selects all racks supported by the specified target.
        /// </summary>
        private static IEnumerable<DeviceBaseEntry> SelectRacksForTarget(IDeviceIdentification targetIdentificaiton, string cpuDeviceId, IList<DeviceBaseEntry> allRackEntries)
        {
            // An empty rack list ends at once, so the CPU description lookup is skipped.
            if (allRackEntries.Count == 0)
            {
                yield break;
            }

            const long racksParameterGuid = 0x85000000L;
            var targetCpuDevDesc = CoDeSysDeviceHelper.GetNewestDeviceDescription(40065, cpuDeviceId);
            // The rack names the CPU accepts are listed in a host parameter of the newest CPU
            // description's child connector.
            var racksParameter = targetCpuDevDesc.Connectors.GetConnector(40065, ConnectorRole.Child).HostParameterSet.GetParameter(racksParameterGuid);

            // Read the supported racks from CPU definition.
            var racksSupporttedForCpu = ((IDataElement)racksParameter).CustomItems.Cast<ICustomItem>().Select(item => item.Name).ToHashSet();

            // The setting counts as false when the target does not define it.
            var isCpuSupportsRacksWithoutHotswap = TargetDevice.GetTargetSettingValue(targetIdentificaiton, "mastertool_configuration", "supports_racks_without_hotswap", false);

            foreach (var rackEntry in allRackEntries)
            {
                var rack = (RackBase)rackEntry.DeviceBase;
                // Names are matched case-sensitively with the default string comparer.
                if (!racksSupporttedForCpu.Contains(rack.Name))
                {
                    continue;
                }

                var rackHasHohSwapSupport = rack.HasHotSwapSupport || isCpuSupportsRacksWithoutHotswap;
                var hasNoBusRackSupport = NoBusRackBase.AllowedTargets.Contains(targetIdentificaiton.Id);

                // A rack with bus connectors is kept when it supports hot swap or the target
                // accepts racks without hot swap; a rack without bus connectors is kept only when
                // the target ID is in NoBusRackBase.AllowedTargets. For example, a bus rack
                // lacking hot swap on a target whose setting is false is skipped.
                if (rack.HasBusConnectors ? rackHasHohSwapSupport : hasNoBusRackSupport)
                {
                    yield return rackEntry;
                }
            }
        }
    }
}
