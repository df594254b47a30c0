using _3S.ElreVia.Core.Components;

using Hadron.Devices.ShapeControllers.DevicesBase;

namespace Hadron.Devices.ShapeMakers
{
    /// <summary>
    /// Binds the Hadron modules to the shape maker that draws them.
    /// </summary>
    [TypeGuid("{173f032a-c5b4-4179-94db-5e101ca815a5}")]
    internal class ShapeLoader : ShapeMakerManager.IShapeLoader
    {
        public void Load(ShapeMakerManager.IShapeBuilder builder)
        {
            builder.Bind<HadronModuleBase, HadronModuleShapeMaker>();
        }
    }
}
