using System;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Editors
{
    /// <summary>
    /// Opens an object in an editor, lets the caller change it, and saves it.
    /// </summary>
    public interface IEditorHelper
    {
        /// <summary>
        /// Saves when modify reports a change; returns that report.
        /// </summary>
        bool TryModifyAndSave<TObject>(IMetaObjectStub stub, Func<IEditorObject<TObject>, bool> modify)
            where TObject : class;

        /// <summary>
        /// Hands the device's editor to modify, which saves what it changes.
        /// </summary>
        void TryModifyAndSaveDevice(IMetaObjectStub deviceStub, Action<IEditorDevice> modify);

        void TryModifyAndSaveDevice(CodeObject.ObjectRef deviceRef, Action<IEditorDevice> modify);

        /// <summary>An editor of the device; null if the stub is none.</summary>
        IEditorDevice CreateEditorDevice(IMetaObjectStub deviceStub);

        /// <summary>Hands the object's editor to modify, then saves what it changed.</summary>
        void TryModifyAndSave<TObject>(CodeObject.ObjectRef reference, Action<IEditorObject<TObject>> modify)
            where TObject : class;
    }
}
