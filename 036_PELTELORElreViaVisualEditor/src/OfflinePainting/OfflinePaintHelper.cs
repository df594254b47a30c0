namespace PELTELOR.ElreVia.VisualEditor.OfflinePainting
{
    using System;
    using System.Drawing;
    using PELTELOR.ElreVia.VisualElem;
    using PELTELOR.ElreVia.VisualPaintCommands;

    /// <summary>
    /// Turns a visual element into the drawing commands the editor paints offline. It draws each
    /// element as its outline and type name, scaled by the editor's factors, because the element
    /// painter that runs each element type's own drawing code is in no file; the constructor's
    /// project, object and target constraints, which that painter would take, are not kept.
    /// </summary>
    internal class OfflinePaintHelper
    {
        internal OfflinePaintHelper(int nProjectHandle, Guid objectGuid, IVisualElemTargetConstraint[] targetConstraints)
        {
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
