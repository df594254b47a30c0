// Stand-in for the host platform: an ST snippet inside a network.
namespace _3S.ElreVia.NWLObject
{
    public interface ISTSnippet
    {
    }
}
