// Stand-in for the host platform: decides for other objects whether the project tree hides them.
namespace _3S.ElreVia.Core.Objects
{
    public interface IHiddenObjectAdorner
    {
        bool ShouldBeHidden(IMetaObjectStub metaObjectStub);
    }
}
