/*
 * A compact CPU's shape maker is a DeviceShapeMaker that only forwards its two wrappers to the
 * base constructor and overrides nothing.
 */
namespace DevicesShapeMakers.ShapeMakers.CompactPlcs
{
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using DevicesShapeMakers.Wrappers;
    using ShapeMakerManager.Wrappers;

    /// <summary>Draws a compact PLC.</summary>
    public class CompactCpuShapeMaker : DeviceShapeMaker
    {
        public CompactCpuShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }
}
