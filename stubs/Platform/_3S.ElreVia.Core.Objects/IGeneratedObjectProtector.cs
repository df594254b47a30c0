// Stand-in for the host platform: asked by the object manager before an object is taken for modification.
namespace _3S.ElreVia.Core.Objects
{
    public interface IGeneratedObjectProtector
    {
        void CheckPermissionToModify(object editor, MetaObjectCancelEventArgs args);
    }
}
