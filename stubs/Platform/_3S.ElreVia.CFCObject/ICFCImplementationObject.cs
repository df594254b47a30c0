// Stand-in for the host platform: a CFC implementation of a POU: its elements and the connections
// between their pins.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCImplementationObject : _3S.ElreVia.ImplementationObject.IImplementationObject
    {
        System.Collections.Generic.IList<ICFCElement> Elements { get; }

        System.Collections.Generic.IList<ICFCConnection> Connections { get; }
    }
}
