using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Devices.ShapeControllers.Accessories;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// USB cable AL-2317A for connecting IBM-compatible PC/ NX4010.
    /// </summary>
    public class AL2317 : CableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AL2317"/> class.
        /// </summary>
        public AL2317()
            : base(Strings.AL2317A_Name, Strings.AL2317A_Description)
        {
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                return typeof(AL2317Data);
            }
        }

        /// <inheritdoc/>
        public override bool CanConnectTo(DeviceBase deviceBase)
        {
            // The rules in CableBase must allow the connection before the type check below is
            // reached.
            if (!base.CanConnectTo(deviceBase))
            {
                return false;
            }

            // Only these two device types are accepted. Because the test uses "is", subclasses of
            // them are accepted too.
            if ((deviceBase is NX4010) ||
                (deviceBase is PX2612))
            {
                return true;
            }

            return false;
        }
    }
}
