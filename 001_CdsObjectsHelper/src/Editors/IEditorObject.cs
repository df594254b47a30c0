using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// Edits one object of the object manager: the object read-only or for modification, then
    /// saved.
    /// </summary>
    public interface IEditorObject<TObject> : IEditor
    {
        /// <summary>
        /// The object as TObject; for modification when writeAccess is true.
        /// </summary>
        TObject GetObject(bool writeAccess);
    }
}
