using System;
using System.Collections;
using _3S.ElreVia.Controls.Controls;

namespace Evsatro.DiagramEditor.ModulePages.GeneralParameters
{
    /// <summary>
    /// Base node that keeps its children in an ArrayList, with a parent link visible through
    /// the class's own Parent property and through the interface.
    /// </summary>
    public class ParameterTreeNode : ITreeTableNode
    {
        private ArrayList _children = new ArrayList();
        private ParameterTreeNode _parent;

        public ArrayList Children
        {
            get { return _children; }
        }

        public ParameterTreeNode Parent
        {
            get { return _parent; }
            set {_parent = value;}
        }

        public virtual bool HasChildren
        {
            get { return _children.Count > 0; }
        }

        public virtual int ChildCount
        {
            get { return _children.Count; }
        }

        #region ITreeTableNode Members

        /// <summary>
        /// Through the interface the view sees the stored parent, or null for a root.
        /// </summary>
        ITreeTableNode ITreeTableNode.Parent
        {
            get { return _parent; }
        }

        public virtual ITreeTableNode GetChild(int index)
        {
            // A negative index is not caught here and throws from the ArrayList; only an index at
            // or past the end returns null.
            if (index < _children.Count)
            {
                return (ITreeTableNode)_children[index];
            }
            return null;
        }

        public virtual int GetIndex(ITreeTableNode node)
        {
            // Returns -1 when the node is not a child.
            return _children.IndexOf(node);
        }

        public virtual object GetValue(int columnIndex)
        {
            return null;
        }

        public virtual bool IsEditable(int columnIndex)
        {
            return false;
        }

        public virtual void SetValue(int columnIndex, object value)
        {
        }

        #endregion

        public virtual void SwapChildren(int index1, int index2)
        {
            // The indices must be valid, or the ArrayList throws.
            object child1 = _children[index1];
            _children[index1] = _children[index2];
            _children[index2] = child1;
        }

        public virtual void RemoveChild(ParameterTreeNode node)
        {
            // Removes the first matching child only; if the node is not a child, nothing happens.
            _children.Remove(node);
        }
    }
}
