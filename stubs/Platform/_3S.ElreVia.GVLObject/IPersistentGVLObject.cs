// Stand-in for the host platform: a persistent variable list.
namespace _3S.ElreVia.GVLObject
{
    public interface IPersistentGVLObject : IGVLObject
    {
    }
}
