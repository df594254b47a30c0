// Stand-in for the host platform: a node of the property view's tree and the item it shows.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewItem
    {
        /// <summary>The categories the item is listed under, separated by '|'.</summary>
        string Category { get; set; }
    }

    public interface IPropertyViewNode
    {
        IPropertyViewItem Item { get; }

        int ChildCount { get; }

        IPropertyViewNode GetChild(int nIndex);
    }

    public interface IPropertyViewNode2 : IPropertyViewNode
    {
    }
}
