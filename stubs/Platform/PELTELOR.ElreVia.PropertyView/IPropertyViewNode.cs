// Stand-in for the host platform: a node of the property view's tree and the item it shows.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewItem
    {
        /// <summary>The categories the item is listed under, separated by '|'.</summary>
        string Category { get; set; }

        /// <summary>The name of the property the item shows.</summary>
        string Name { get; }

        /// <summary>What the item's provider keeps with it.</summary>
        object Tag { get; }
    }

    public interface IPropertyViewNode
    {
        IPropertyViewItem Item { get; }

        int ChildCount { get; }

        IPropertyViewNode GetChild(int nIndex);

        /// <summary>The node above this one; null for a root node.</summary>
        IPropertyViewNode ParentNode { get; }
    }

    public interface IPropertyViewNode2 : IPropertyViewNode
    {
    }
}
