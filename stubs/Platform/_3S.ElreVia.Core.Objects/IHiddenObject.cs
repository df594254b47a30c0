// Stand-in for the host platform: an object that the project tree does not show.
namespace _3S.ElreVia.Core.Objects
{
    public interface IHiddenObject : IObject
    {
    }
}
