/*
 * Describes a PLC for the wizard by wrapping its device description together with the racks and
 * power supplies offered for it. It also derives capability flags from every CPU that the PLC's
 * identification resolves to. Each flag is OR-ed across those CPUs, so one capable CPU is enough
 * to set it.
 */
namespace Evsatro.Forms.Wizard.Entries
{
    using System.Collections.Generic;

    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.DeviceObject;

    using NextoSet;

    using NetExtensions;

    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    public class PlcDescriptionEntry : DeviceDescriptionEntry
    {
        public PlcDescriptionEntry(
            IDeviceDescription plcDescription,
            IEnumerable<DeviceBaseEntry> availableRacks,
            IEnumerable<DeviceDescriptionEntry> availablePowerSupplies)
            : base(plcDescription)
        {
            // Null lists fail here, before anything is stored.
            Contracts.RequireArgNotNull(availableRacks, "availableRacks");
            Contracts.RequireArgNotNull(availablePowerSupplies, "availablePowerSupplies");

            this.AvailableRacks = availableRacks.ToReadOnlyCollection();
            this.AvailablePowerSupplies = availablePowerSupplies.ToReadOnlyCollection();

            IDeviceIdentification deviceIdentification = plcDescription.DeviceIdentification;
            var cpus = AP.NextoSystem.Service.GetAllCpus(deviceIdentification);

            this.IsCpuWithInternalPowerSupply = false;
            this.SupportCpuRedundancy = false;
            // CPUs that DeviceBuilder can't resolve to an ICpuBase are skipped and leave every
            // flag unchanged. SupportHalfClusterRedundancy starts at its default of false.
            foreach (IDeviceIdentification deviceIdentificationCpu in cpus)
            {
                DeviceBase deviceBase = Evsatro.Devices.DeviceBuilder.FindDeviceById(deviceIdentificationCpu.Id);
                ICpuBase cpu = deviceBase as ICpuBase;
                if (cpu != null)
                {
                    TargetCpuFeatures features = cpu.TargetCpuFeatures;
                    this.SupportCpuRedundancy |= features.HasFlag(TargetCpuFeatures.SupportRedundancy);
                    this.SupportHalfClusterRedundancy |= features.HasFlag(TargetCpuFeatures.ClusterRedundancy);
                    // An internal power supply is inferred when the CPU's device data type
                    // implements IPowerSupply.
                    this.IsCpuWithInternalPowerSupply |= typeof(IPowerSupply).IsAssignableFrom(deviceBase.DeviceDataType);
                }
            }
        }

        public bool IsCpuWithInternalPowerSupply { get; }

        public bool SupportCpuRedundancy { get; }

        public bool SupportHalfClusterRedundancy { get; }

        /// <summary>
        /// True when any listed CPU supports either CPU redundancy or half-cluster redundancy.
        /// </summary>
        public bool SupportRedundancy => this.SupportCpuRedundancy || this.SupportHalfClusterRedundancy;

        public IList<DeviceBaseEntry> AvailableRacks { get; }

        public IList<DeviceDescriptionEntry> AvailablePowerSupplies { get; }
    }
}
