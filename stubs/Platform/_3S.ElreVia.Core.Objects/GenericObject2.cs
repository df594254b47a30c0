// Stand-in for the host platform: the base of objects whose members are persisted through their attributes.
namespace _3S.ElreVia.Core.Objects
{
    public abstract class GenericObject2
    {
    }
}
