/*
 * Bus master with identification "0001" and VickieBusMasterData as its data type.
 */
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;

namespace Evsatro.Devices.ShapeControllers
{
    public class VickieBusMaster : BaseBusMaster
    {
        /// <summary>
        /// Being const, it is fixed at compile time, so the static field below can safely use it
        /// whatever the declaration order.
        /// </summary>
        public const string DeviceIdentification = "0001";
        public static readonly string DeviceIdentificationId = FormatDeviceIdentificationId(DeviceIdentification);

        public VickieBusMaster()
            : base(new int[]{0}, "VickieBusMaster", string.Empty)
        {
        }
        public sealed override string DeviceId
        {
            get { return DeviceIdentificationId; }
        }

        public override System.Type DeviceDataType
        {
            get { return typeof(VickieBusMasterData); }
        }
    }
}
