namespace PELTELOR.ElreVia.VisualEditor
{
    using System.Drawing;
    using PELTELOR.ElreVia.VisualElem;

    /// <summary>Gives the painter for an element whose content is painted scaled: a frame's.</summary>
    internal static class ScaledElementPainterFactory
    {
        /// <summary>The painter of a frame element; null for any other element (it is painted by its drawing commands).</summary>
        internal static ScaledPainter Create(OfflineRenderer renderer, TransformationHelper transformation, IVisualElem elem, bool bToplevelScaledPainting, Rectangle displayRect)
        {
            if (!elem.IsFrame)
                return null;
            return new FrameContentPainter(renderer, transformation, elem, bToplevelScaledPainting);
        }
    }
}
