// Stand-in for the host platform: a CFC implementation's items (elements and connections) in one list.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCImplementationObject2 : ICFCImplementationObject
    {
        System.Collections.IEnumerable Items { get; }
    }
}
