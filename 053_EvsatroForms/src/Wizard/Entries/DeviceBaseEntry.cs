namespace Evsatro.Forms.Wizard.Entries
{
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    public class DeviceBaseEntry : AbstractDeviceEntry
    {
        public DeviceBaseEntry(DeviceBase deviceBase)
        {
            NetExtensions.Contracts.RequireArgNotNull(deviceBase, nameof(deviceBase));

            this.DeviceBase = deviceBase;
        }

        public DeviceBase DeviceBase { get; }

        /// <summary>
        /// Display text leaves the version out, so two versions of one device produce the same text
        /// and compare as equal.
        /// </summary>
        public override string ToString()
        {
            // Don't show version, becasue users are confused that they can choose different version,
            // but they get also the newest version about the version they choose.
            var name = this.DeviceBase.Name;
            var vendor = this.DeviceBase.DeviceVendor;
            var description = this.DeviceBase.Description;
            return $"{name} ({vendor}) - {description}";
        }
    }
}
