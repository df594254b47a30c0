using System.Drawing;

namespace PELTELOR.ElreVia.VisualEditor.VisuElementMultiplier.VisualElemPositionAccessor
{
    /// <summary>
    /// Written from its callers: reads and moves the position of the element a creator will
    /// create; the multiplier moves each copy by its place in the grid.
    /// </summary>
    internal interface IVisualElemPositionAccessor
    {
        Rectangle SurroundingRectangle { get; set; }

        Point Center { get; set; }
    }
}
