// Stand-in for the host platform: creates the elements of an SFC body.
namespace _3S.ElreVia.SFCObject
{
    public interface ISFCElementFactory
    {
    }
}
