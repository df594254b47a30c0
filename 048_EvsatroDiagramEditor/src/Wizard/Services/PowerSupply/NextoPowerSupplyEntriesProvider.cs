/*
 * Works out which separate power-supply modules the wizard can offer for a target, and whether the
 * target supports redundancy. GetEntries reads the target's CPU bases twice through the injected
 * delegate. The first read checks whether any base is itself a power supply, which suppresses the
 * list. The second ORs the redundancy feature flag across all bases. The list itself comes from
 * scanning the target family's modules and creating an entry for each power-supply module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using CoDeSysDevices = Evsatro.Devices.DeviceData.DevicesBase;
using CommunityToolkit.Diagnostics;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.VickieDevices;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using DevicesShapeControllers.DevicesBase;
using NextoSet;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    [TypeGuid("{DC7A2E3F-D0DC-4C2C-9625-30613768AA4C}")]
    internal class NextoPowerSupplyEntriesProvider : INextoPowerSupplyEntriesProvider
    {
        private readonly INextoDevicesManager nextoDevicesManager;
        private readonly IWizardEntryFactory entryFactory;
        /// <summary>
        /// Injected as a delegate so the CPU-base lookup can be replaced without a static
        /// dependency.
        /// </summary>
        private readonly Func<string, IEnumerable<ICpuBase>> getCpuBasesFromTargetId;

        /// <summary>
        /// Default wiring: the devices manager from Deps, a new WizardEntryFactory, and the static
        /// CPU-base lookup of DeviceBuilder.
        /// </summary>
        public NextoPowerSupplyEntriesProvider()
        : this(Deps.NextoDevicesManager, new WizardEntryFactory(), Evsatro.Devices.DeviceBuilder.GetCpuBasesFromTargetId)
        {
        }

        public NextoPowerSupplyEntriesProvider(INextoDevicesManager nextoDevicesManager, IWizardEntryFactory entryFactory, Func<string, IEnumerable<ICpuBase>> getCpuBasesFromTargetId)
        {
            Guard.IsNotNull(nextoDevicesManager, nameof(nextoDevicesManager));
            Guard.IsNotNull(entryFactory, nameof(entryFactory));
            Guard.IsNotNull(getCpuBasesFromTargetId, nameof(getCpuBasesFromTargetId));

            this.nextoDevicesManager = nextoDevicesManager;
            this.entryFactory = entryFactory;
            this.getCpuBasesFromTargetId = getCpuBasesFromTargetId;
        }

        public INextoPowerSupplyEntries GetEntries(string targetId)
        {
            // A null, empty or whitespace id gives no entries and no redundancy support, without
            // touching the devices manager.
            if (string.IsNullOrWhiteSpace(targetId))
            {
                return new NextoPowerSupplyEntries(Enumerable.Empty<IDeviceDescriptionEntry>(), false);
            }

            var family = nextoDevicesManager.GetTargetFamily(targetId);

            // When any CPU base already is a power supply, no separate power supplies are offered
            // and the list is empty.
            var entries = getCpuBasesFromTargetId(targetId)
                            .Any(cpu => typeof(CoDeSysDevices.IPowerSupply).IsAssignableFrom(cpu.DeviceDataType))
                ? Enumerable.Empty<IDeviceDescriptionEntry>()
                : GetPowerSupplyEntries(family);

            // Starts from false and ORs each base's flag, so one base with RedundancySupport is
            // enough, and a target with no bases gives false.
            var targetHasRedundancySupport = getCpuBasesFromTargetId(targetId)
                .Select(cpuBase => cpuBase.TargetCpuFeatures)
                .Aggregate(false, (acc, cpuFeat) => acc || cpuFeat.HasFlag(TargetCpuFeatures.RedundancySupport));

            return new NextoPowerSupplyEntries(entries, targetHasRedundancySupport);
        }

        /// <summary>
        /// Iterator method: the module scan and entry creation run when the sequence is enumerated,
        /// not when this method is called.
        /// </summary>
        private IEnumerable<IDeviceDescriptionEntry> GetPowerSupplyEntries(Guid family)
        {
            // Device type passed to the entry factory for every power-supply lookup.
            const int powerSupplyType = 40065;
            foreach (var moduleBase in nextoDevicesManager.GetModulesOf<IModuleBase>(family))
            {
                // Skips CPU bases, which the caller handles separately, and any module whose data
                // type does not implement IPowerSupply.
                if (moduleBase is ICpuBase || !typeof(CoDeSysDevices.IPowerSupply).IsAssignableFrom(moduleBase.DeviceDataType))
                {
                    continue;
                }

                var entry = entryFactory.CreateDeviceDescriptionEntry(powerSupplyType, moduleBase.DeviceId);
                // Modules for which the factory returns no entry are left out of the list.
                if (entry != null)
                {
                    yield return entry;
                }
            }
        }
    }
} 
