// Stand-in for the host platform: a page-oriented CFC implementation; its items are its pages,
// elements and connections.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCRoutingImplementationObject : ICFCImplementationObject2
    {
    }
}
