/*
 * Collects editors for several objects, keyed by reference, so that a batch of changes can be
 * saved in one pass. Editors are created on first request and reused after that, and nothing is
 * saved until SaveAllEditors is called.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Objects;
using CodeObject;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// Keeps one editor per object; asking again for the same object gives the same editor, so
    /// changes made through it are saved together.
    /// </summary>
    internal class GroupEditors : IGroupEditors
    {
        private readonly Dictionary<ObjectRef, IEditor> editors = new Dictionary<ObjectRef, IEditor>();

        public IEditorDevice GetEditorDevice(ObjectRef deviceRef)
        {
            if (!editors.TryGetValue(deviceRef, out IEditor editor))
                editors[deviceRef] = editor = new EditorDevice(deviceRef.ProjectHandle, deviceRef.ObjectGuid);
            // The stored editor is cast to the kind requested, so a reference must always be asked
            // for with the same kind of editor.
            return (IEditorDevice)editor;
        }

        public IEditorObject<TObject> GetEditorObject<TObject>(ObjectRef objectRef)
            where TObject : class
        {
            if (!editors.TryGetValue(objectRef, out IEditor editor))
                editors[objectRef] = editor = new EditorObject<TObject>(objectRef.ProjectHandle, objectRef.ObjectGuid);
            return (IEditorObject<TObject>)editor;
        }

        public void SaveAllEditors(bool commit)
        {
            // Every editor in the group is saved with the same commit flag.
            foreach (IEditor editor in editors.Values)
                editor.Save(commit);
        }

        public IEditorDevice GetEditorDevice(IMetaObjectStub deviceStub) => GetEditorDevice(ObjectRef.ToObjectRef(deviceStub));
    }
}
