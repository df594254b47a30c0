using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the visual editor builds the element list's nodes through it, found by this type
    /// guid): makes plain nodes and items that hold what the editor writes into them.
    /// </summary>
    [TypeGuid("{35b39768-8f53-45ad-9733-c3b111f8ece0}")]
    public class VisualElemListNodeItemFactory : IVisualElemListNodeItemFactory
    {
        public IVisualElemListNode CreateVisualElemListNode()
        {
            return new VisualElemListNode();
        }

        public IVisualElemListItem CreateVisualElemListItem()
        {
            return new VisualElemListItem();
        }
    }
}
