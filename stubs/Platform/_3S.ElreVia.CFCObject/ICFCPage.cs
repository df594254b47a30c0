// Stand-in for the host platform: a page of a page-oriented CFC body.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCPage
    {
        ICFCText Name { get; }

        ICFCText Description { get; }
    }
}
