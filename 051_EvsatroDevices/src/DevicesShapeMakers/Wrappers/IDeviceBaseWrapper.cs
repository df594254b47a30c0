namespace DevicesShapeMakers.Wrappers
{
    using DevicesShapeControllers.DevicesBase;
    using DevicesShapeMakers.ShapeMakers.Connectors;

    /// <summary>
    /// The device model behind a shape, as its shape maker sees it: the shape makers draw and join
    /// the shapes, the device decides what may be joined and keeps the links in its data.
    /// </summary>
    public interface IDeviceBaseWrapper
    {
        IDeviceBase Device { get; }

        /// <summary>
        /// Determines whether the device's inward connector can be joined to the outward connector.
        /// </summary>
        bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort);

        /// <summary>
        /// Links one end of a cable to a device port: true for the end ("to") side, false for the start ("from") side.
        /// </summary>
        void Connect(bool isConnectTo, IDeviceBaseWrapper device, byte modulePortNum);

        /// <summary>
        /// Clears the device link of one end of a cable.
        /// </summary>
        void Disconnect(bool isDisconnectTo);
    }
}
