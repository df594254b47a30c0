// Stand-in for the host platform: the filter and the order a provider may give the nodes the property view shows.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyViewFilter
    {
    }

    public interface IPropertyViewComparer
    {
    }
}
