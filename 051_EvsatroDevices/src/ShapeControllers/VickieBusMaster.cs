namespace Evsatro.Devices.ShapeControllers
{
    using System;
    using Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Resources;

    /// <summary>
    /// <see cref="VickieBusMaster"/> DD definition.
    /// </summary>
    public class VickieBusMaster : BaseBusMaster, IHasDeviceDescription
    {
        /// <summary>
        /// The device identification without vendor id
        /// </summary>
        public const string DeviceIdentification = "0001";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = DeviceBase.FormatDeviceIdentificationId(DeviceIdentification);

        /// <summary>
        /// Initializes a new instance of the <see cref="VickieBusMaster"/> class.
        /// </summary>
        public VickieBusMaster()
            : base(new[] { 0 }, nameof(VickieBusMaster), string.Empty)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // Built from the const "0001". Because it is const, that part is compiled into
                // every referencing assembly, unlike the static readonly ids of the other bus
                // masters.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data.
        /// </summary>
        public override Type DeviceDataType
        {
            // Pairs this bus master with VickieBusMasterData.
            get { return typeof(VickieBusMasterData); }
        }
    }
}
