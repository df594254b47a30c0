// Stand-in for the host platform: the type provider of a network body.
namespace _3S.ElreVia.NWLObject
{
    public interface INWLTypeProvider
    {
    }
}
