/*
 * Declares two cable shape makers that only forward their device wrapper and wrapped shape to
 * CableShapeMaker and override nothing.
 */
namespace DevicesShapeMakers.ShapeMakers.Cables
{
    using DevicesShapeMakers.ShapeMakers.DevicesBase;
    using DevicesShapeMakers.Wrappers;
    using ShapeMakerManager.Wrappers;

    /// <summary>Draws the AL2317 cable.</summary>
    public class AL2317ShapeMaker : CableShapeMaker
    {
        public AL2317ShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }

    /// <summary>Draws a bus expansion cable.</summary>
    public class BusExpansionCableShapeMaker : CableShapeMaker
    {
        /// <summary>
        /// The bus expansion cable gets all its behaviour from CableShapeMaker, as AL2317 does.
        /// </summary>
        public BusExpansionCableShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
        }
    }
}
