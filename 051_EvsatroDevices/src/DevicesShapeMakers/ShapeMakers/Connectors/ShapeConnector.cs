namespace DevicesShapeMakers.ShapeMakers.Connectors
{
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using Nevron.Diagram;

    /// <summary>
    /// A port or plug of a device shape, with the shape maker that owns it.
    /// </summary>
    public abstract class ShapeConnector
    {
        private readonly NConnectionPoint _connectionPoint;

        protected ShapeConnector(DeviceShapeMaker owner, NConnectionPoint connectionPoint)
        {
            Parent = owner;
            _connectionPoint = connectionPoint;
        }

        public DeviceShapeMaker Parent { get; }

        /// <summary>Null when the connection point is a plug.</summary>
        public NPort Port
        {
            get { return _connectionPoint as NPort; }
        }

        /// <summary>Null when the connection point is a port.</summary>
        public NPlug Plug
        {
            get { return _connectionPoint as NPlug; }
        }
    }
}
