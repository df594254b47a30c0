using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// A Bus Expansion Cable NX-9210.
    /// </summary>
    public class NX9210 : BusExpansionCableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX9210"/> class.
        /// </summary>
        public NX9210()
            : base(Strings.NX9210_Name, Strings.NX9210_Description)
        {
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                // This cable's data type. Connections follow BusExpansionCableBase and need
                // IBusExpansion target data.
                return typeof(NX9210Data);
            }
        }
    }
}
