// Stand-in for the host platform: the cell renderer interfaces of the tree-table view.
using System.Drawing;

namespace PELTELOR.ElreVia.Controls.Controls
{
    public interface ITreeTableViewRenderer
    {
        void DrawCell(TreeTableViewNode node, int nColumnIndex, Graphics g);

        Rectangle GetEditableArea(TreeTableViewNode node, int nColumnIndex, Graphics g);

        int GetPreferredWidth(TreeTableViewNode node, int nColumnIndex, Graphics g);

        string GetStringRepresentation(TreeTableViewNode node, int nColumnIndex);
    }

    public interface ITreeTableViewRenderer2 : ITreeTableViewRenderer
    {
        bool NeedsTooltip(TreeTableViewNode node, int nColumnIndex);
    }
}
