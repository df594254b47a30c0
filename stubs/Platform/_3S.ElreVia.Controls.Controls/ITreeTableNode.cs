// Stand-in for the host platform: a node of a tree-table model: its children and the values of its cells.
namespace _3S.ElreVia.Controls.Controls
{
    public interface ITreeTableNode
    {
        ITreeTableNode Parent { get; }

        int ChildCount { get; }

        bool HasChildren { get; }

        ITreeTableNode GetChild(int nIndex);

        int GetIndex(ITreeTableNode node);

        object GetValue(int nColumnIndex);

        void SetValue(int nColumnIndex, object value);

        bool IsEditable(int nColumnIndex);

        void SwapChildren(int nIndex1, int nIndex2);
    }
}
