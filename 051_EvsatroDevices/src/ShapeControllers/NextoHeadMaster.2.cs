/*
 * Bus master with identification "0003", formatted through FormatDeviceIdentificationId, and
 * NextoHeadBusMasterData as its data type.
 */
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using System;

namespace Evsatro.Devices.ShapeControllers
{
    /// <summary>
    /// DO NOT rename this class, Bus Network DD uses the same class
    /// </summary>
    public class NextoHeadMaster : BaseBusMaster
    {
        public static readonly string DeviceIdentification = "0003";
        /// <summary>
        /// Static initializers run in textual order, so DeviceIdentification must stay above this
        /// line; otherwise null would be formatted.
        /// </summary>
        public static readonly string DeviceIdentificationId = FormatDeviceIdentificationId(DeviceIdentification);

        public NextoHeadMaster()
            : base(new int[] { 0 }, "NextoHeadMaster", string.Empty)
        {
        }
        public sealed override string DeviceId
        {
            get { return DeviceIdentificationId; }
        }

        public override Type DeviceDataType
        {
            get { return typeof(NextoHeadBusMasterData); }
        }
    }

 }
