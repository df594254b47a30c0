// Stand-in for the host platform: hides objects of the project tree that are not of a hidden type.
namespace _3S.ElreVia.Core.Objects
{
    public interface IHiddenObjectAdorner
    {
        bool ShouldBeHidden(IMetaObjectStub metaObjectStub);
    }

    /// <summary>Marks an object type that the project tree does not show.</summary>
    public interface IHiddenObject
    {
    }
}
