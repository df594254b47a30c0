namespace Evsatro.Devices.ShapeControllers
{
    using NextoSet;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// Base class for new bus masters.
    /// </summary>
    public abstract class BaseBusMaster : DeviceBase, IHasDeviceDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseBusMaster"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device categories.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        protected BaseBusMaster(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }
    }
}
