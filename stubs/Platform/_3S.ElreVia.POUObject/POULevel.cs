// Stand-in for the host platform: the kind of a program organisation unit.
namespace _3S.ElreVia.POUObject
{
    public enum POULevel
    {
        Program,
        FunctionBlock,
        Function
    }
}
