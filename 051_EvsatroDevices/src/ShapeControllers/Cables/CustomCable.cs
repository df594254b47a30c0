using System;
using Evsatro.Devices.DeviceData.Cables;
using Evsatro.Resources;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// A Bus Expansion Custom Cable.
    /// </summary>
    public class CustomCable : BusExpansionCableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomCable"/> class.
        /// </summary>
        public CustomCable()
            : base(Strings.CustomCable_Name, Strings.CustomCable_Description)
        {
        }

        /// <inheritdoc/>
        public override Type DeviceDataType
        {
            get
            {
                // This cable's data type. The connection rule is inherited from
                // BusExpansionCableBase and needs an IBusExpansion target.
                return typeof(CustomCableData);
            }
        }
    }
}
