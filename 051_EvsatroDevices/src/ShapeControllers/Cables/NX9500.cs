using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// A Bus Expansion Cable NX-9500.
    /// </summary>
    public class NX9500 : BusExpansionCableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9500"/> class.
        /// </summary>
        public NX9500()
            : base(Strings.NX9500_Name, Strings.NX9500_Description)
        {
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                // This cable's data type. Connections follow BusExpansionCableBase and need
                // IBusExpansion target data.
                return typeof(NX9500Data);
            }
        }
    }
}
