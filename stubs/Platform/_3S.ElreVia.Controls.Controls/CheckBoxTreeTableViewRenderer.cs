// Stand-in for the host platform: a tree-table cell renderer that draws a boolean value as a check box.
using System.Drawing;
using System.Windows.Forms;

namespace _3S.ElreVia.Controls.Controls
{
    public class CheckBoxTreeTableViewRenderer : ITreeTableViewRenderer
    {
        public virtual void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g)
        {
            if (node.CellValues[nColumnIndex] is bool value)
            {
                Rectangle bounds = node.GetBounds(nColumnIndex, CellBoundsPortion.All);
                ControlPaint.DrawCheckBox(g, bounds.Left, bounds.Top, 13, 13, value ? ButtonState.Checked : ButtonState.Normal);
            }
        }
    }
}
