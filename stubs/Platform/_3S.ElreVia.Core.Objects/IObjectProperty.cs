// Stand-in for the host platform: a property attached to a project object.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectProperty
    {
    }
}
