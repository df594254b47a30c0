// Stand-in for the host platform: tells which node of a tree-table model changed, where it sits under which parent.
using System;

namespace _3S.ElreVia.Controls.Controls
{
    public delegate void TreeTableModelEventHandler(object sender, TreeTableModelEventArgs e);

    public class TreeTableModelEventArgs : EventArgs
    {
        public TreeTableModelEventArgs(ITreeTableNode parentNode, int nIndex, ITreeTableNode node)
        {
            ParentNode = parentNode;
            Index = nIndex;
            Node = node;
        }

        public ITreeTableNode ParentNode { get; }

        public int Index { get; }

        public ITreeTableNode Node { get; }
    }
}
