using CodeObject;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// The editors opened together for one piece of work: each object is edited through one
    /// editor, and all of them are saved at once.
    /// </summary>
    public interface IGroupEditors
    {
        IEditorDevice GetEditorDevice(ObjectRef deviceRef);

        IEditorObject<TObject> GetEditorObject<TObject>(ObjectRef objectRef)
            where TObject : class;

        void SaveAllEditors(bool commit);

        IEditorDevice GetEditorDevice(_3S.ElreVia.Core.Objects.IMetaObjectStub deviceStub);
    }
}
