namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    using Nevron.Diagram;
    using Nevron.GraphicsCore;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Utilities;

    /// <summary>
    /// Represents a CoDeSys accessory.
    /// </summary>
    /// <seealso cref="DeviceBase" />
    public abstract class AccessoryBase : DeviceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessoryBase"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        protected AccessoryBase(string name, string description)
            : this(new[] { 49100 }, name, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessoryBase"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device category.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        protected AccessoryBase(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }

        /// <inheritdoc/>
        public override OutwardConnector OutwardConnector
        {
            // An accessory never exposes an outward connector, so nothing can be wired from it.
            get { return null; }
        }

        /// <summary>
        /// Gets the customized data of the accessory.
        /// </summary>
        /// <value>The data.</value>
        public new AccessoryDataBase Data
        {
            get
            {
                // The result is null if the base data is not an AccessoryDataBase.
                return base.Data as AccessoryDataBase;
            }
        }

        /// <inheritdoc/>
        public override void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
        }
    }
}
