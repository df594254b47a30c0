// Stand-in for the host platform: draws the cells of a tree-table column.
using System.Drawing;

namespace _3S.ElreVia.Controls.Controls
{
    public interface ITreeTableViewRenderer
    {
        void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g);
    }
}
