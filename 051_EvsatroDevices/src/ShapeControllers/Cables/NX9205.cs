using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// A Bus Expansion Cable NX-9205.
    /// </summary>
    public class NX9205 : BusExpansionCableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9205"/> class.
        /// </summary>
        public NX9205()
            : base(Strings.NX9205_Name, Strings.NX9205_Description)
        {
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                // This cable's data type. Connections follow BusExpansionCableBase and need
                // IBusExpansion target data.
                return typeof(NX9205Data);
            }
        }
    }
}
