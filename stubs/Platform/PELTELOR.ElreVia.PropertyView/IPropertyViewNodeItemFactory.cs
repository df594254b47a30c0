// Stand-in for the host platform: makes the property view's nodes and items a provider fills (a node holds its item and
// the nodes added below it; an item keeps what is set).
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewNodeItemFactory
    {
        IPropertyViewNode CreatePropertyViewNode();

        IPropertyViewItem CreatePropertyViewItem();
    }

    public class PropertyViewNodeItemFactory : IPropertyViewNodeItemFactory
    {
        public IPropertyViewNode CreatePropertyViewNode() => new PropertyViewNode();

        public IPropertyViewItem CreatePropertyViewItem() => new PropertyViewItem();
    }
}
