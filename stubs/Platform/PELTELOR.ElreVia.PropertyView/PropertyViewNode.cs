// Stand-in for the host platform: a node of the property view's tree, holding its item and the nodes added below it.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.PropertyView
{
    public class PropertyViewNode : IPropertyViewNode
    {
        private readonly List<IPropertyViewNode> _children = new List<IPropertyViewNode>();

        public IPropertyViewItem Item { get; set; }

        public IPropertyViewNode ParentNode { get; set; }

        public int ChildCount => _children.Count;

        public IPropertyViewNode GetChild(int nIndex) => _children[nIndex];

        public void AppendChild(IPropertyViewNode node) => _children.Add(node);
    }
}
