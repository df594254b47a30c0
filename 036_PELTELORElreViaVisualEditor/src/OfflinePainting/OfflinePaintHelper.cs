namespace PELTELOR.ElreVia.VisualEditor.OfflinePainting
{
    using System;
    using System.Drawing;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualPaintCommands;

    /// <summary>
    /// Turns a visual element into the drawing commands the editor paints offline. The element
    /// painter that runs each element type's own drawing code is not in the sources; each element
    /// is drawn as its frame with its type name, scaled by the editor's factors.
    /// </summary>
    internal class OfflinePaintHelper
    {
        private readonly int _nProjectHandle;
        private readonly Guid _objectGuid;
        private readonly IVisualElemTargetConstraint[] _targetConstraints;

        internal OfflinePaintHelper(int nProjectHandle, Guid objectGuid, IVisualElemTargetConstraint[] targetConstraints)
        {
            _nProjectHandle = nProjectHandle;
            _objectGuid = objectGuid;
            _targetConstraints = targetConstraints;
        }

        /// <summary>The drawing commands of the element, its rectangle scaled by the factor.</summary>
        internal IOfflinePaintCommandStream PaintElement(IVisualElem elem, SizeF factor)
        {
            Rectangle rect = Rectangle.Empty;
            elem.GetRect(ref rect, true, false);
            Rectangle scaled = Rectangle.Round(new RectangleF(rect.X * factor.Width, rect.Y * factor.Height, rect.Width * factor.Width, rect.Height * factor.Height));
            return new OfflinePaintCommandStream(new IVisualPaintCommand[] { new ElementFrameCommand(scaled, elem.TypeName) });
        }

        /// <summary>Draws an element's frame and its type name.</summary>
        private class ElementFrameCommand : IVisualPaintCommand
        {
            private readonly Rectangle _rect;
            private readonly string _stText;

            internal ElementFrameCommand(Rectangle rect, string stText)
            {
                _rect = rect;
                _stText = stText;
            }

            public void Execute(Graphics g, object renderer)
            {
                g.DrawRectangle(Pens.Black, _rect);
                using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
                {
                    g.DrawString(_stText, font, Brushes.Black, _rect);
                }
            }
        }
    }
}
