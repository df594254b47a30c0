/*
 * Resolves stubs to object ids, and object ids to install strings.
 */
namespace Evsatro.DiagramEditor
{
    using global::_3S.ElreVia.Core.Objects;

    public interface ILibraryInstall
    {
        string GetObjectId(IMetaObjectStub stub);
        string GetLibraryInstall(string objectId);
    }
}
