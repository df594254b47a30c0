/*
 * Wraps a device description as a sortable wizard entry whose display text is name, vendor and
 * description. It derives two facts about the device: its slot size from a connector parameter,
 * and whether redundancy is allowed from a target setting. Both are cached through Lazy, so the
 * repository and target lookups run at most once per entry and only when the property is first
 * read.
 */
namespace Evsatro.Forms.Wizard.Entries
{
    using System;
    using System.Globalization;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData;

    public class DeviceDescriptionEntry : AbstractDeviceEntry
    {
        private const string TargetSectionName = "mastertool_configuration";
        private const string TargetSettingName = "allow_redundancy";
        private readonly Lazy<int> lazyDeviceSlotSize;
        private readonly Lazy<bool> lazyWithRedundancy;

        public DeviceDescriptionEntry(IDeviceDescription deviceDescription)
        {
            NetExtensions.Contracts.RequireArgNotNull(deviceDescription, nameof(deviceDescription));

            this.DeviceDescription = deviceDescription;
            // Only the factories are stored here, so building many entries for a list performs no
            // device or setting lookups.
            this.lazyDeviceSlotSize = new Lazy<int>(this.GetDeviceSlotSize);
            this.lazyWithRedundancy = new Lazy<bool>(this.GetWithRedundancy);
        }

        public int DeviceSlotSize => this.lazyDeviceSlotSize.Value;

        public bool WithRedundancy => this.lazyWithRedundancy.Value;

        public IDeviceDescription DeviceDescription { get; }

        /// <summary>Gets code system device identification.</summary>
        /// <value>Device identification. Cannot be <see langword="null" />.</value>
        public IDeviceIdentification DeviceIdentification => this.DeviceDescription.DeviceIdentification;

        public override string ToString()
        {
            var deviceInfo = this.DeviceDescription.DeviceInfo;
            var name = deviceInfo.Name;
            var vendor = deviceInfo.Vendor;
            var description = deviceInfo.Description;
            return $"{name} ({vendor}) - {description}";
        }

        private int GetDeviceSlotSize()
        {
            // For identification type 4096 the connector comes from the CPU device that matches
            // this identification, fetched from the repository; any other type reads the connector
            // from this description itself.
            var connector = this.DeviceIdentification.Type == 4096 ? ParameterHelper.GetMasterToolConnector(AP.Deps.DeviceRepository.GetDevice(CoDeSysDeviceHelper.GetCpuIdentificationByPlc(this.DeviceIdentification, false))) : ParameterHelper.GetMasterToolConnector(this.DeviceDescription);
            var slotSize = 1;
            if (connector != null)
            {
                var parameter = ParameterHelper.GetConnectorParameter(0x85000001L, connector);
                // A missing connector or parameter gives 1; otherwise the parameter text is parsed
                // with the invariant culture, so "2" gives 2 and a non-integer text throws
                // FormatException.
                slotSize = parameter == null ? 1 : int.Parse(((IDataElement)parameter).Value, CultureInfo.InvariantCulture);
            }

            return slotSize;
        }

        private bool GetWithRedundancy()
        {
            var result = false;
            var settingObj = TargetDevice.GetTargetSetting(this.DeviceIdentification, TargetSectionName, TargetSettingName);
            // A missing setting gives false.
            if (settingObj == null)
            {
                return result;
            }

            // Text that is not "True" or "False" in any letter case also gives false rather than
            // throwing.
            if (!bool.TryParse(settingObj.ToString(), out var withRedundancy))
            {
                return result;
            }

            return withRedundancy;
        }
    }
}
