/*
 * Wraps a device description for the wizard. It exposes the description's identification, a
 * display text used for sorting, and two values worked out on first use. One is the power-supply
 * slot size, read from a connector parameter and defaulting to 1. The other is a redundancy flag,
 * read from the target settings and defaulting to false. Both are held in Lazy fields, so each
 * lookup runs at most once per entry.
 */
using System;
using System.Globalization;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using NetExtensions;
using static Evsatro.DiagramEditor.AP;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Wizard.Services.PowerSupply
{
    public class DeviceDescriptionEntry 
        : AbstractDeviceEntry,
          IDeviceDescriptionEntry
    {
        private const string TargetSectionName = "mastertool_configuration";
        private const string TargetSettingName = "allow_redundancy";
        /// <summary>
        /// Device type that sends the slot-size lookup to the CPU device resolved from this
        /// identification, instead of to this description.
        /// </summary>
        private const int CpuDeviceType = 4096;
        /// <summary>
        /// Id of the connector parameter that holds the total slot size.
        /// </summary>
        private const long TotalSlotSizeParameterId = 2231369729L;

        /// <summary>
        /// Lazy with the default thread-safety mode computes each value once, even when several
        /// threads read it first.
        /// </summary>
        private readonly Lazy<int>  lazyDeviceSlotSize;
        private readonly Lazy<bool> lazyWithRedundancy;

        public DeviceDescriptionEntry(IDeviceDescription deviceDescription) 
        {
            deviceDescription.RequireArgNotNull(nameof(deviceDescription));

            // The factories refer to DeviceDescription, which is assigned after this line; that
            // order works because the Lazy runs them only on first access.
            lazyDeviceSlotSize = new Lazy<int>(GetDeviceSlotSize);
            lazyWithRedundancy = new Lazy<bool>(GetWithRedundancy);
            DeviceDescription = deviceDescription;
        }

        public IDeviceDescription DeviceDescription { get; }

        public IDeviceIdentification DeviceIdentification => DeviceDescription.DeviceIdentification;

        public int DeviceSlotSize => lazyDeviceSlotSize.Value;

        public bool WithRedundancy => lazyWithRedundancy.Value;

        /// <summary>
        /// Gives "Name (Vendor) - Description", which is also the key that the base CompareTo sorts
        /// by.
        /// </summary>
        public override string ToString()
        {
            var deviceInfo = DeviceDescription.DeviceInfo;
            var name = deviceInfo.Name;
            var vendor = deviceInfo.Vendor;
            var description = deviceInfo.Description;

            return $"{name} ({vendor}) - {description}";
        }

        /// <summary>
        /// Picks the connector from the CPU device when the type matches the CPU constant, and
        /// otherwise from this description. It returns 1 when there is no connector or no slot-size
        /// parameter. A parameter value of "2" gives 2; a value that is not an integer makes
        /// int.Parse throw a FormatException.
        /// </summary>
        private int GetDeviceSlotSize()
        {
            IConnector powerSupplyConnector;
            if (DeviceIdentification.Type == CpuDeviceType)
            {
                var cpuId = CoDeSysDeviceHelper.GetCpuIdentificationByPlc(DeviceIdentification, false);
                powerSupplyConnector = ParameterHelper.GetMasterToolConnector(Deps.DeviceRepository.GetDevice(cpuId));
            }
            else
            {
                powerSupplyConnector = ParameterHelper.GetMasterToolConnector(DeviceDescription);
            }

            var powerSupplyTotalSlotSize = 1;
            if (powerSupplyConnector != null)
            {
                var slotSizeParameter = ParameterHelper.GetConnectorParameter(TotalSlotSizeParameterId, powerSupplyConnector);
                powerSupplyTotalSlotSize = slotSizeParameter == null
                    ? 1
                    : int.Parse(((IDataElement)slotSizeParameter).Value, CultureInfo.InvariantCulture);
            }

            return powerSupplyTotalSlotSize;
        }

        /// <summary>
        /// Reads the redundancy setting from the target's settings and returns false when the
        /// setting is absent or does not parse. bool.TryParse ignores case and surrounding
        /// whitespace, so "True" gives true while "yes" or "1" give false.
        /// </summary>
        private bool GetWithRedundancy()
        {
            var defaultWithRedundancyValue = false;

            var redundancyEntry = TargetDevice.GetTargetSetting(DeviceIdentification, TargetSectionName, TargetSettingName);
            if (redundancyEntry == null)
            {
                return defaultWithRedundancyValue;
            }

            return bool.TryParse(redundancyEntry.ToString(), out var withRedundancy)
                ? withRedundancy
                : defaultWithRedundancyValue;
        }
    }
} 
