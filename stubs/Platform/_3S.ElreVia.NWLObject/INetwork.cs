// Stand-in for the host platform: one network of a network body.
namespace _3S.ElreVia.NWLObject
{
    public interface INetwork
    {
    }
}
