namespace DevicesShapeMakers.ShapeMakers.DevicesBase
{

    using DevicesShapeMakers.Wrappers;
    using ShapeMakerManager.Wrappers;

    /// <summary>Draws a rack.</summary>
    public class RackShapeMaker : DeviceShapeMaker
    {
        public RackShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }
}
