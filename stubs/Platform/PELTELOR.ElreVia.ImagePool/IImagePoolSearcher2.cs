// Stand-in for the host platform: a service the visualisation plug-ins are handed, the image pool searcher.
namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolSearcher2 : IImagePoolSearcher
    {
    }
}
