namespace DevicesShapeMakers.ShapeMakers.DevicesBase
{
    using System;
    using DevicesShapeMakers.ShapeMakers.Connectors;
    using DevicesShapeMakers.Wrappers;
    using Nevron.Diagram;
    using ShapeMakerManager.Wrappers;

    /// <summary>
    /// Finds a shape of the diagram by its unique id.
    /// </summary>
    public delegate NShape FindShapeByUniqueIdDelegate(Guid uniqueId);

    /// <summary>
    /// Draws one device in the diagram and joins its shape to the shapes of other devices.
    /// </summary>
    public abstract class DeviceShapeMaker : IDeviceShapeWrapper
    {
        protected DeviceShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
        {
            DeviceBaseWrapper = deviceBaseWrapper;
            ShapeWrapped = shapeWrapped;
        }

        /// <summary>The device the shape stands for.</summary>
        public IDeviceBaseWrapper DeviceBaseWrapper { get; }

        public IShapeWrapped ShapeWrapped { get; }

        public object ShapeMakerObject
        {
            get { return this; }
        }

        /// <summary>The device's shape in the diagram.</summary>
        public NShape Shape
        {
            get { return (NShape)ShapeWrapped.ShapeObject; }
        }

        /// <summary>
        /// Gets the connector the device plugs into others with: the shape's default outward port, or
        /// when the shape has no ports, its first plug that is not connected yet; otherwise null.
        /// </summary>
        public virtual OutwardConnector OutwardConnector
        {
            get
            {
                if (Shape.Ports != null)
                {
                    Shape.Ports.DefaultOutwardPortUniqueId = Guid.Empty;
                    NPort outwardPort = Shape.Ports.DefaultOutwardPort;

                    return outwardPort == null ? null : new OutwardConnector(this, outwardPort);
                }

                if (Shape.Plugs != null)
                {
                    foreach (NPlug outwardPort in Shape.Plugs)
                    {
                        if (outwardPort.InwardPort == null)
                        {
                            return new OutwardConnector(this, outwardPort);
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Determines whether the inward connector can be joined to the outward connector.
        /// </summary>
        public virtual bool CanConnect(InwardConnector portBeingConnected, OutwardConnector externalPort)
        {
            return DeviceBaseWrapper.CanConnect(portBeingConnected, externalPort);
        }

        /// <summary>
        /// Joins the shape again to the shapes its saved data links it to. A device keeps no links
        /// of its own unless its shape maker says otherwise.
        /// </summary>
        public virtual void RestoreConnections(FindShapeByUniqueIdDelegate findShape)
        {
        }

        /// <inheritdoc/>
        public virtual void UpdateName()
        {
        }
    }
}
