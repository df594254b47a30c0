// Stand-in for the host platform: marks a CFC implementation whose chart is laid out on pages.
namespace _3S.ElreVia.CFCObject
{
    public interface ICFCSupportsPages
    {
    }
}
