// Stand-in for the host platform: walks the elements of a network body.
namespace _3S.ElreVia.NWLObject
{
    public interface INWLElementExplorer
    {
    }
}
