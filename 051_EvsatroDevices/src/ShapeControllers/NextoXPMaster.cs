namespace Evsatro.Devices.ShapeControllers
{
    using System;
    using NextoSet;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// NextoXP BusMater Class
    /// </summary>
    public class NextoXpMaster : BaseBusMaster, IHasDeviceDescription
    {
        /// <summary>
        ///  The device identification without vendor id
        /// </summary>
        public static readonly string DeviceIdentification = "0002";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = DeviceBase.FormatDeviceIdentificationId(DeviceIdentification);

        /// <summary>
        /// Initializes a new instance of the <see cref="NextoXpMaster"/> class.
        /// </summary>
        public NextoXpMaster()
            : base(new int[] { 0 }, "NextoXpMaster", string.Empty)
        {
        }

        /// <summary>
        ///  Gets the device identification.
        /// </summary>
        public sealed override string DeviceId
        {
            get
            {
                // The property is sealed, so subclasses keep this id. It is the vendor-prefixed
                // form of "0002", built once when the type initializes.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Pairs this bus master with NextoXpBusMasterData; no other shown bus master uses that
            // type.
            get { return typeof(NextoXpBusMasterData); }
        }
    }
}
