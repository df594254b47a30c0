// Stand-in for the host platform.
namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolSearcher
    {
    }
}
