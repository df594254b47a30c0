// Stand-in for the host platform: a tree-table cell renderer that draws the cell's value as text.
using System.Drawing;

namespace _3S.ElreVia.Controls.Controls
{
    public class LabelTreeTableViewRenderer : ITreeTableViewRenderer
    {
        public LabelTreeTableViewRenderer(bool bPathEllipses)
        {
            PathEllipses = bPathEllipses;
        }

        public bool PathEllipses { get; }

        /// <summary>The renderer of plain text cells.</summary>
        public static ITreeTableViewRenderer NormalString { get; } = new LabelTreeTableViewRenderer(false);

        public virtual void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            object value = node.CellValues[nColumnIndex];
            using (Brush brush = GetForeColorBrush(node, nColumnIndex))
            using (Font font = new Font(node.View.Font, GetFontStyle(node, nColumnIndex)))
            {
                g.DrawString(value?.ToString() ?? string.Empty, font, brush, node.GetBounds(nColumnIndex, CellBoundsPortion.Content));
            }
        }

        /// <summary>The brush of the text; the caller disposes it.</summary>
        protected virtual Brush GetForeColorBrush(TreeTableViewNode node, int nColumnIndex)
        {
            return new SolidBrush(node.View.ForeColor);
        }

        /// <summary>The style of the cell's text: the view font's own.</summary>
        protected virtual FontStyle GetFontStyle(TreeTableViewNode node, int nColumnIndex)
        {
            return node.View.Font.Style;
        }
    }
}
