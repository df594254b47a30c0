using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the visual editor's element list): a node of the list, with its item, its parent
    /// node and the nodes of the elements nested in its element.
    /// </summary>
    internal class VisualElemListNode : IVisualElemListNode
    {
        private readonly List<IVisualElemListNode> _children = new List<IVisualElemListNode>();

        public bool Selected { get; set; }

        public IVisualElemListNode ParentNode { get; set; }

        public IVisualElemListItem Item { get; set; }

        public void AppendChild(IVisualElemListNode node)
        {
            _children.Add(node);
        }
    }
}
