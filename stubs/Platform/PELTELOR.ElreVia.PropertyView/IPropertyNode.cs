// Stand-in for the host platform: the root node a property view provider may hand instead of its root nodes.
namespace PELTELOR.ElreVia.PropertyView
{
    public interface IPropertyNode
    {
    }
}
