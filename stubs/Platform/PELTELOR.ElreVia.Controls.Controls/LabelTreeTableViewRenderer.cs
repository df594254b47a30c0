// Stand-in for the host platform: the renderer that draws a cell's value as text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public class LabelTreeTableViewRenderer : ITreeTableViewRenderer2
    {
        public LabelTreeTableViewRenderer(bool bPathEllipses)
        {
            PathEllipses = bPathEllipses;
        }

        protected bool PathEllipses { get; }

        /// <summary>The cell's area; the plain view gives each cell one row height.</summary>
        public static Rectangle CellBounds(Graphics g) => Rectangle.Truncate(g.VisibleClipBounds);

        protected virtual Brush GetBackColorBrush(TreeTableViewNode node, int nColumnIndex)
        {
            return new SolidBrush(SystemColors.Window);
        }

        public virtual void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            using (Brush back = GetBackColorBrush(node, nColumnIndex))
                g.FillRectangle(back, CellBounds(g));
            TextRenderer.DrawText(g, GetStringRepresentation(node, nColumnIndex), SystemFonts.DefaultFont, CellBounds(g), SystemColors.WindowText,
                PathEllipses ? TextFormatFlags.PathEllipsis : TextFormatFlags.EndEllipsis);
        }

        public virtual Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g) => CellBounds(g);

        public virtual int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            return TextRenderer.MeasureText(g, GetStringRepresentation(node, nColumnIndex), SystemFonts.DefaultFont).Width;
        }

        public virtual string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex)
        {
            return Convert.ToString(node.GetValue(nColumnIndex));
        }

        public virtual bool NeedsTooltip(TreeTableViewNode node, int nColumnIndex) => false;

        /// <summary>The renderer of plain text cells.</summary>
        public static LabelTreeTableViewRenderer NormalString { get; } = new LabelTreeTableViewRenderer(false);
    }
}
