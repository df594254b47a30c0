// Stand-in for the host platform: the arguments of an edit of a tree-table cell.
using System;

namespace _3S.ElreVia.Controls.Controls
{
    public delegate void TreeTableViewEditEventHandler(object sender, TreeTableViewEditEventArgs e);

    public class TreeTableViewEditEventArgs : EventArgs
    {
        public TreeTableViewEditEventArgs(TreeTableViewNode node, int nColumnIndex)
        {
            Node = node;
            ColumnIndex = nColumnIndex;
        }

        public TreeTableViewNode Node { get; }

        public int ColumnIndex { get; }

        public bool Cancel { get; set; }
    }
}
