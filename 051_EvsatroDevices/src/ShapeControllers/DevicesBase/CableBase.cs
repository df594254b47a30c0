using ShapeMakerManager.Wrappers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.Devices.ShapeControllers.DevicesBase
{
    /// <summary>
    /// Cable Base Class.
    /// </summary>
    public abstract class CableBase : DeviceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CableBase" /> class.
        /// </summary>
        /// <param name="name">The device type name in CoDeSys Device Repository.</param>
        /// <param name="description">The description.</param>
        protected CableBase(string name, string description)
            : this(new[] { 49200 }, name, description)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CableBase"/> class.
        /// </summary>
        /// <param name="deviceCategories">The device categories. See <see cref="DeviceCategories"/> for a list of valid values.</param>
        /// <param name="name">The device type name in CoDeSys Device Repository.</param>
        /// <param name="description">The description.</param>
        protected CableBase(int[] deviceCategories, string name, string description)
            : base(deviceCategories, name, description)
        {
        }

        /// <summary>
        /// Gets the data for this specific device instance.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public CableDataBase Data
        {
            get
            {
                // Because of "as", a data object that is not a CableDataBase gives null here.
                // Every member below that writes through Data then throws NullReferenceException.
                // The two-argument constructor gives cables the default category 49200.
                return base.Data as CableDataBase;
            }
        }

        /// <summary>
        /// Gets the shape wrapper for this instance.
        /// </summary>
        /// <value>
        /// The shape wrapper.
        /// </value>
        public new ICableShapeWrapper ShapeWrapper
        {
            get
            {
                // This is a direct cast, so a wrapper that is not an ICableShapeWrapper throws
                // InvalidCastException. A null wrapper passes through as null.
                return (ICableShapeWrapper)base.ShapeWrapper;
            }
        }

        /// <summary>
        /// Connects the specific device to this instance.
        /// </summary>
        /// <param name="isConnectTo">if set to <c>true</c> [is connect to].</param>
        /// <param name="device">The device.</param>
        /// <param name="modulePortNum">The module port number.</param>
        public void Connect(bool isConnectTo, DeviceBase device, byte modulePortNum)
        {
            // True sets the destination end and false sets the source end. The device passed in
            // must not be null, because its Data is read.
            if (isConnectTo == true)
            {
                this.Data.ToDevice = device.Data;
                this.Data.ToDevicePort = modulePortNum;
            }
            else
            {
                // The device and its port are written together, so each end keeps a matching port.
                this.Data.FromDevice = device.Data;
                this.Data.FromDevicePort = modulePortNum;
            }
        }

        /// <summary>
        /// Disconnects the specific device from this instance.
        /// </summary>
        /// <param name="isDisconnectoTo">if set to <c>true</c> [is disconnecto to].</param>
        public void Disconnect(bool isDisconnectoTo)
        {
            // Only the device reference is cleared. The stored port number stays until the next
            // Connect overwrites it.
            if (isDisconnectoTo == true)
            {
                this.Data.ToDevice = null;
            }
            else
            {
                this.Data.FromDevice = null;
            }
        }

        /// <summary>
        /// Applies the shape formatting to this device.
        /// </summary>
        public void ApplyShapeFormatting()
        {
            // A null or wrong-typed wrapper fails here, through the ShapeWrapper cast.
            this.ShapeWrapper.ApplyShapeFormatting();
        }
    }
}
