namespace PELTELOR.ElreVia.VisualEditor
{
    using System.Drawing;

    /// <summary>Paints an element whose content is drawn scaled (a frame and the visualization it shows).</summary>
    internal abstract class ScaledPainter
    {
        /// <summary>Paints the element; false where it is left to the element's own drawing commands.</summary>
        internal abstract bool PaintElement(Graphics g);
    }
}
