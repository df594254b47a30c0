namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualObject;

    /// <summary>
    /// Paints a frame element: its frame, and the first visualization it shows, scaled into the
    /// frame's rectangle.
    /// </summary>
    internal class FrameContentPainter : ScaledPainter
    {
        [ThreadStatic]
        private static HashSet<Guid> s_painting;

        private readonly OfflineRenderer _renderer;
        private readonly TransformationHelper _transformation;
        private readonly IVisualElem _elem;
        private readonly bool _bToplevelScaledPainting;

        internal FrameContentPainter(OfflineRenderer renderer, TransformationHelper transformation, IVisualElem elem, bool bToplevelScaledPainting)
        {
            _renderer = renderer;
            _transformation = transformation;
            _elem = elem;
            _bToplevelScaledPainting = bToplevelScaledPainting;
        }

        /// <summary>Whether the frame is painted as the top level of a scaled preview (then it is the only thing painted).</summary>
        internal bool ToplevelScaledPainting
        {
            get { return _bToplevelScaledPainting; }
        }

        internal override bool PaintElement(Graphics g)
        {
            Rectangle rect = Rectangle.Empty;
            _elem.GetRect(ref rect, true, false);
            rect = _transformation.TransformRectangle(rect);
            g.DrawRectangle(Pens.Gray, rect);

            IVisualFrameInfo frame = _elem.FrameInformation;
            if (frame == null || frame.ContainedVisualizations == null || frame.ContainedVisualizations.Length == 0)
                return true;

            int nProjectHandle;
            Guid gdVisu;
            if (!APEnvironment.CreateVisualizationAlgorithmHelper().FindVisualization(frame.ContainedVisualizations[0], _renderer.TopLevelProjectHandle, Guid.Empty, out nProjectHandle, out gdVisu))
                return true;

            // A visualization that shows itself through its frames is painted once only.
            if (s_painting == null)
                s_painting = new HashSet<Guid>();
            if (!s_painting.Add(gdVisu))
                return true;
            try
            {
                IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gdVisu);
                OfflineRenderer content = new OfflineRenderer();
                content.Initialize(mo);
                content.PaintScaled(g, rect);
            }
            finally
            {
                s_painting.Remove(gdVisu);
            }
            return true;
        }
    }
}
