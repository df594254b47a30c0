/*
 * Bus master with identification "0002", formatted by FormatDeviceIdentificationId, with
 * NextoXpBusMasterData as its data type and an empty description.
 */
using Evsatro.Devices.DeviceData;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers
{
    public class NextoXpMaster : BaseBusMaster
    {
        public static readonly string DeviceIdentification = "0002";
        /// <summary>
        /// Depends on the field above being declared first, because static fields initialize in
        /// textual order.
        /// </summary>
        public static readonly string DeviceIdentificationId = FormatDeviceIdentificationId(DeviceIdentification);

        public NextoXpMaster()
            : base(new int[]{0}, "NextoXpMaster", string.Empty)
        {
        }

        public sealed override string DeviceId
        {
            get { return DeviceIdentificationId; }
        }

        public override System.Type DeviceDataType
        {
            get { return typeof(NextoXpBusMasterData); }
        }
    }


}
