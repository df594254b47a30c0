// Stand-in for the host platform: asked before a generated object is taken for modification; it cancels the request to refuse.
namespace PELTELOR.ElreVia.Core.Objects
{
    public interface IGeneratedObjectProtector
    {
        void CheckPermissionToModify(object editor, MetaObjectCancelEventArgs args);
    }
}
