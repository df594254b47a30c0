// Stand-in for the host platform: an IL statement of a network.
namespace _3S.ElreVia.NWLObject
{
    public interface IILStatement
    {
    }
}
