// Stand-in for the host platform: an element of a CFC body.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCElement
    {
    }
}
