// Stand-in for the host platform: a network (FBD/LD/IL) implementation of a POU.
namespace _3S.ElreVia.NWLObject
{
    public interface INWLImplementationObject : _3S.ElreVia.ImplementationObject.IImplementationObject
    {
    }
}
