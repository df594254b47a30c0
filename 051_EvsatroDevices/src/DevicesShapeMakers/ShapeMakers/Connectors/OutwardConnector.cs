namespace DevicesShapeMakers.ShapeMakers.Connectors
{
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using Nevron.Diagram;

    /// <summary>
    /// A port or plug of a device shape that is plugged into another device.
    /// </summary>
    public class OutwardConnector : ShapeConnector
    {
        public OutwardConnector(DeviceShapeMaker owner, NConnectionPoint connectionPoint)
            : base(owner, connectionPoint)
        {
        }

        /// <summary>When set, a cable's other plug is not checked on connecting.</summary>
        public bool IgnorePlug { get; set; }

        public bool CanConnectTo(InwardConnector inwardConnector)
        {
            // The same owner check as InwardConnector, with the arguments in the same order.
            return Parent.CanConnect(inwardConnector, this);
        }
    }
}
