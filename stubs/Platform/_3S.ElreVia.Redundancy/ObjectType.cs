// Stand-in for the host platform: the kinds of object a redundancy configuration names.
namespace _3S.ElreVia.Redundancy
{
    public enum ObjectType
    {
        Unknown,
        POU,
        GVL,
    }
}
