// Stand-in for the host platform: edits the cells of a tree-table column in place.
using System.Windows.Forms;

namespace _3S.ElreVia.Controls.Controls
{
    public interface ITreeTableViewEditor
    {
        Control BeginEdit(TreeTableViewNode node, int nColumnIndex, char cImmediate, ref bool bEditComplete);

        object AcceptEdit(TreeTableViewNode node, Control control);

        bool OneClickEdit(TreeTableViewNode node, int nColumnIndex);
    }
}
