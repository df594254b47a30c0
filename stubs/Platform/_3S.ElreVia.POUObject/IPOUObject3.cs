// Stand-in for the host platform: a program organisation unit.
namespace _3S.ElreVia.POUObject
{
    public interface IPOUObject3 : _3S.ElreVia.POUObject.IPOUObject
    {
    }
}
