// Stand-in for the host platform: a property an object carries in its stub.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectProperty
    {
    }
}
