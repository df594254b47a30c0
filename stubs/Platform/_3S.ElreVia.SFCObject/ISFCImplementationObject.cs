// Stand-in for the host platform: an SFC implementation of a POU.
namespace _3S.ElreVia.SFCObject
{
    public interface ISFCImplementationObject : _3S.ElreVia.ImplementationObject.IImplementationObject
    {
    }
}
