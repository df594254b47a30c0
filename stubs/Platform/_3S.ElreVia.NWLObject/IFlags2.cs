// Stand-in for the host platform: the flags of a network element.
namespace _3S.ElreVia.NWLObject
{
    public interface IFlags2
    {
    }
}
