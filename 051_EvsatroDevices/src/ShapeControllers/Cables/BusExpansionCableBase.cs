using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.Cables
{
    /// <summary>
    /// Base class for all Bus Expansion cables.
    /// </summary>
    public abstract class BusExpansionCableBase : CableBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusExpansionCableBase"/> class.
        /// </summary>
        /// <param name="name">The device name.</param>
        /// <param name="description">The description.</param>
        protected BusExpansionCableBase(string name, string description)
            : base(name, description)
        {
        }

        /// <inheritdoc/>
        public override bool ShowInProductLibrary
        {
            get
            {
                // Bus expansion cables are kept out of the product library.
                return false;
            }
        }

        /// <inheritdoc/>
        public override bool CanConnectTo(DevicesBase.DeviceBase deviceBase)
        {
            if (!base.CanConnectTo(deviceBase))
            {
                return false;
            }

            // The target's data must implement IBusExpansion. A target without data is rejected.
            return deviceBase.Data is IBusExpansion;
        }
    }
}
