// Stand-in for the host platform: a node of a network's box tree.
namespace _3S.ElreVia.NWLObject
{
    public interface IBoxTreeDemux
    {
    }
}
