// Stand-in for the host platform.
namespace PELTELOR.ElreVia.ObjectManagerUtilities
{
    public interface IObjectManagerUtilities3
    {
    }
}
