namespace Evsatro.Devices.ShapeControllers.Modules
{
    using System;
    using _3S.ElreVia.Core.Device;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules.CPUs;
    using Evsatro.Utilities;

    /// <summary>
    /// <see cref="NX5100"/> DD definition.
    /// </summary>
    public class NX5100 : CpuModule, IHasDeviceDescription, IProjectUpdateConstraints, IModbusTcpHeadBase
    {
        /// <summary>
        /// The device identification without vendor id
        /// </summary>
        public const string TargetIdentificationId = "160E A100";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = ProductOEMCustomization.VendorId + " 5100";

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5100"/> class.
        /// </summary>
        public NX5100()
            : base(
                new int[] { 43000, 48000 },
                "NX5100",
                "MODBUS TCP Head",
                DeviceCategories.NextoFamilyId,
                2)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The id is the vendor id plus " 5100", computed once at type initialization.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the x3 digit target identification for the catalogue item.
        /// </summary>
        /// <value>
        /// The target identification.
        /// </value>
        public sealed override string TargetId
        {
            get
            {
                // The value is non-empty, so IsCpu lists this head as a CPU for the Nexto family,
                // like the other CpuModule entries.
                return TargetIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            get { return typeof(NX5100Data); }
        }

        /// <summary>
        /// Determines if this profile is available for this cpu.
        /// </summary>
        /// <param name="profileName">Name of the profile.</param>
        /// <returns><c>true</c> if available; otherwise <c>false</c>.</returns>
        public override bool IsProfileAvailableForCpu(string profileName)
        {
            // Profile availability is delegated to ModbusTcpHeadHelper, the same call NX5101
            // makes. Both Modbus TCP heads therefore accept the same profiles.
            return ModbusTcpHeadHelper.IsProfileAvailableForCpu(profileName);
        }

        /// <summary>
        /// Determines whether this catalog items can be updated to the plc.
        /// </summary>
        /// <param name="deviceIdentification">The device identification.</param>
        /// <returns>
        ///   <c>true</c> if this catalog item can be updated to the plc; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanUpdateToPlc(IDeviceIdentification deviceIdentification)
        {
            // The PLC update check also goes through ModbusTcpHeadHelper, shared with NX5101.
            // Changing the helper changes both heads at once.
            return ModbusTcpHeadHelper.CanUpdateModbusHeadToPlc(deviceIdentification);
        }
    }
}
