namespace DevicesShapeMakers.ShapeMakers.Connectors
{
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using Nevron.Diagram;

    /// <summary>
    /// A port of a device shape that other devices are plugged into.
    /// </summary>
    public class InwardConnector : ShapeConnector
    {
        public InwardConnector(DeviceShapeMaker owner, NPort shapePort)
            : base(owner, shapePort)
        {
        }

        public bool CanConnectTo(OutwardConnector outwardConnector)
        {
            // The owning device decides whether the two connectors may be joined.
            return Parent.CanConnect(this, outwardConnector);
        }
    }
}
