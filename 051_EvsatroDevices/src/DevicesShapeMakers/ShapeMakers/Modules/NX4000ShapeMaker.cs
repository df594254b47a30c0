/*
 * The NX4000 shape maker is a ModuleShapeMaker that only passes its device wrapper and wrapped
 * shape to the base and overrides nothing.
 */
namespace DevicesShapeMakers.ShapeMakers.Modules
{
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using DevicesShapeMakers.Wrappers;
    using ShapeMakerManager.Wrappers;

    /// <summary>Draws the NX4000 module.</summary>
    public class NX4000ShapeMaker : ModuleShapeMaker
    {
        public NX4000ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }
}
