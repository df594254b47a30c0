// Stand-in for the host platform: a CFC implementation of a POU.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCImplementationObject : _3S.ElreVia.ImplementationObject.IImplementationObject
    {
    }
}
