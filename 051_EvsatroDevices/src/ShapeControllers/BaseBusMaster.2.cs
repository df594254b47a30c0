namespace Evsatro.Devices.ShapeControllers
{
    /// <summary>
    /// A base class for Bus Masters so that we can receive the onlineChange initiated from a Master
    /// that will require relaod of the related Bus Networks
    /// </summary>
    public abstract class BaseBusMaster : DevicesBase.DeviceBase
    {
        /// <summary>
        /// Adds no state of its own; it only forwards to DeviceBase.
        /// </summary>
        protected BaseBusMaster(int[] deviceCategories, string name, string description) : base(deviceCategories, name, description)
        {
        }
    }
}
