namespace Evsatro.Devices.ShapeControllers
{
    using System;
    using NextoSet;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// NextoHeadMaster BusMater Class
    /// </summary>
    public class NextoHeadMaster : BaseBusMaster, IHasDeviceDescription
    {
        /// <summary>
        ///  The device identification without vendor id
        /// </summary>
        public static readonly string DeviceIdentification = "0003";

        /// <summary>
        /// The device identification including vendor id
        /// </summary>
        public static readonly string DeviceIdentificationId = DeviceBase.FormatDeviceIdentificationId(DeviceIdentification);

        /// <summary>
        /// Initializes a new instance of the <see cref="NextoHeadMaster"/> class.
        /// </summary>
        public NextoHeadMaster()
            : base(new int[] { 0 }, "NextoHeadMaster", string.Empty)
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
                // form of "0003", built once when the type initializes.
                return DeviceIdentificationId;
            }
        }

        /// <summary>
        /// Gets the type of the Device Data
        /// </summary>
        public override Type DeviceDataType
        {
            // Pairs this bus master with NextoHeadBusMasterData; each shown bus master names its
            // own data type.
            get { return typeof(NextoHeadBusMasterData); }
        }
    }
}
