// Stand-in for the host's element library: the rectangle's property nodes as the property view shows them. The root
// stands for the element; below it one node a member the rectangle keeps (its position, size and text), which reads
// the member's value from the element each time it is shown and keeps the member's path as its tag.
using System.Collections.Generic;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElements
{
    internal sealed class RectanglePropertyNode : IPropertyViewNode2, IPropertyViewItem
    {
        private readonly RectangleElement _elem;
        private readonly List<IPropertyViewNode> _children = new List<IPropertyViewNode>();

        /// <summary>The root of the element's nodes, with a node for each of the members (name and path).</summary>
        internal RectanglePropertyNode(RectangleElement elem, params string[] namesAndPaths)
        {
            _elem = elem;
            Item = this;
            Name = elem.ElementName;
            for (int i = 0; i + 1 < namesAndPaths.Length; i += 2)
                _children.Add(new RectanglePropertyNode(elem, this, namesAndPaths[i], namesAndPaths[i + 1]));
        }

        private RectanglePropertyNode(RectangleElement elem, RectanglePropertyNode parent, string stName, string stPath)
        {
            _elem = elem;
            Item = this;
            ParentNode = parent;
            Name = stName;
            Tag = stPath;
        }

        public IPropertyViewItem Item { get; set; }

        public int ChildCount => _children.Count;

        public IPropertyViewNode GetChild(int nIndex) => _children[nIndex];

        public IPropertyViewNode ParentNode { get; set; }

        public void AppendChild(IPropertyViewNode node) => _children.Add(node);

        public string Category { get; set; } = string.Empty;

        public string Name { get; set; }

        /// <summary>The member's path; null for the root.</summary>
        public object Tag { get; set; }

        public IPropertyViewObjectWrapper ObjectWrapper { get; set; }

        public object DataObject
        {
            get { return Tag == null ? null : _elem.GetVisualElemMember((string)Tag, false, null)?.Value; }
            set { _elem.GetVisualElemMember((string)Tag, true, null).Value = value; }
        }

        public PropertyViewType Type => PropertyViewType.Text;

        public IPropertyViewEditorFactory EditorFactory { get; set; }

        public string Description { get; set; }

        public PropertyViewAccess Access { get; set; }

        public System.Guid EditorGuid { get; set; }

        public System.Guid RendererGuid { get; set; }

        public IPropertyViewRendererFactory RendererFactory { get; set; }
    }
}
