// Stand-in for the host platform: a connection between two CFC pins.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCConnection
    {
    }
}
