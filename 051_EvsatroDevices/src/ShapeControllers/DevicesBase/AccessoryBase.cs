using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Accessory Base Class.
    /// </summary>
    public abstract class AccessoryBase : DeviceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessoryBase"/> class.
        /// </summary>
        /// <param name="name">The device type name in CoDeSys Device Repository.</param>
        /// <param name="description">The description.</param>
        protected AccessoryBase(string name, string description) : this(new[] { 49100 }, name, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessoryBase"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device categories. See <see cref="DeviceCategories"/> for a list of valid values.</param>
        /// <param name="name">The device type name in CoDeSys Device Repository.</param>
        /// <param name="description">The description.</param>
        protected AccessoryBase(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }

        /// <summary>
        /// Gets the data for this specific device instance.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public AccessoryDataBase Data
        {
            get
            {
                // Because of "as", a data object of another type gives null instead of an
                // exception, so callers must allow for null. This property hides the base Data
                // with a narrower type. The two-argument constructor gives accessories the default
                // category 49100.
                return base.Data as AccessoryDataBase;
            }
        }
    }
}
