using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// A Bus Expansion Cable NX-9501.
    /// </summary>
    public class NX9501 : BusExpansionCableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9501"/> class.
        /// </summary>
        public NX9501()
            : base(Strings.NX9501_Name, Strings.NX9501_Description)
        {
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                // This cable's data type. Connections follow BusExpansionCableBase and need
                // IBusExpansion target data.
                return typeof(NX9501Data);
            }
        }
    }
}
