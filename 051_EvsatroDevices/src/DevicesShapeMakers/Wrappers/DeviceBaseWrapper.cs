/*
 * Adapts a device model for the shape makers. Connection checks are rebuilt as the model's own
 * connector types and answered by the device itself. Connect and disconnect calls go straight to
 * the device, treated as a cable.
 */
namespace DevicesShapeMakers.Wrappers
{
    using DevicesShapeControllers.DevicesBase;
    using DevicesShapeMakers.ShapeMakers.Connectors;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// The device model behind a shape: the device's own rules decide what its shape may be joined to.
    /// </summary>
    public class DeviceBaseWrapper : IDeviceBaseWrapper
    {
        public DeviceBaseWrapper(IDeviceBase device)
        {
            Device = device;
        }

        public IDeviceBase Device { get; }

        public bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {
            // A missing connector on either side means no connection, and this is decided before
            // any cast is tried.
            if (portBeingConnected == null || externalPort == null)
            {
                return false;
            }

            var device = (DeviceBase)Device;
            var inward = new Evsatro.Devices.ShapeControllers.InwardConnector((DeviceBase)portBeingConnected.Parent.DeviceBaseWrapper.Device, portBeingConnected.Port);
            // The outward side uses the connector's port when it has one and its plug otherwise,
            // and it carries over the connector's IgnorePlug setting.
            var outward = new Evsatro.Devices.ShapeControllers.OutwardConnector(
                (DeviceBase)externalPort.Parent.DeviceBaseWrapper.Device,
                (Nevron.Diagram.NConnectionPoint)externalPort.Port ?? externalPort.Plug)
            {
                IgnorePlug = externalPort.IgnorePlug,
            };
            return device.CanConnect(inward, outward);
        }

        /// <summary>
        /// Device must be a CableBase and the other wrapper's device a DeviceBase, or the casts
        /// throw InvalidCastException. Disconnect follows the same rule.
        /// </summary>
        public void Connect(bool isConnectTo, IDeviceBaseWrapper device, byte modulePortNum)
        {
            ((CableBase)Device).Connect(isConnectTo, (DeviceBase)device.Device, modulePortNum);
        }

        public void Disconnect(bool isDisconnectTo)
        {
            ((CableBase)Device).Disconnect(isDisconnectTo);
        }
    }
}
