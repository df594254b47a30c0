// Stand-in for the host platform.
namespace PELTELOR.ElreVia.Core
{
    public interface IEngine10
    {
    }
}
