// Stand-in for the host platform: the kind of object a non-redundant area names.
namespace _3S.ElreVia.Redundancy
{
    public enum ObjectType
    {
        Unknown,
        POU,
        GVL
    }
}
