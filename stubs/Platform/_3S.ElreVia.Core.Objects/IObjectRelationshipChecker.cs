// Stand-in for the host platform: decides which objects a factory's objects may be placed below.
namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectRelationshipChecker
    {
        bool AcceptsParentObject(int nProjectHandle, IObjectFactory factory, IObject parentObject);
    }
}
