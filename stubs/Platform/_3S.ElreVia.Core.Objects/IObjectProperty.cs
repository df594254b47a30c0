// Stand-in for the host platform: a property the object manager keeps with an object's stub.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectProperty
    {
    }
}
