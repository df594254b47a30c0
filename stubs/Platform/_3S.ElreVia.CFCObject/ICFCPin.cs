// Stand-in for the host platform: a pin of a CFC element.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCPin
    {
    }
}
