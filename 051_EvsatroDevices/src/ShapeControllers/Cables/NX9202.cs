using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// A Bus Expansion Cable NX-9202.
    /// </summary>
    public class NX9202 : BusExpansionCableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9202"/> class.
        /// </summary>
        public NX9202()
            : base(Strings.NX9202_Name, Strings.NX9202_Description)
        {
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                // This cable's data type. Connections follow BusExpansionCableBase and need
                // IBusExpansion target data.
                return typeof(NX9202Data);
            }
        }
    }
}
