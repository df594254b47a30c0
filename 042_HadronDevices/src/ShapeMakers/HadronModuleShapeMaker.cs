using DevicesShapeMakers.ShapeMakers.DevicesBase;
using DevicesShapeMakers.Wrappers;
using Nevron.Diagram;
using ShapeMakerManager.Wrappers;

using Hadron.Devices.ShapeControllers.DevicesBase;

namespace Hadron.Devices.ShapeMakers
{
    /// <summary>
    /// Draws a Hadron module: a new shape gets the module's body and connector area, a saved one
    /// already holds them.
    /// </summary>
    public class HadronModuleShapeMaker : ModuleShapeMaker
    {
        public HadronModuleShapeMaker(IDeviceBaseWrapper deviceBaseWrapper, IShapeWrapped shapeWrapped)
            : base(deviceBaseWrapper, shapeWrapped)
        {
            var group = Shape as NGroup;
            if (group != null && group.Shapes.ChildrenCount == 0)
            {
                ((HadronModuleBase)deviceBaseWrapper.Device).DrawShape(group);
            }
        }
    }
}
