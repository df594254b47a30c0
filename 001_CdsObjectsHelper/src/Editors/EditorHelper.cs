/*
 * Opens editors on project objects and devices, runs a caller's change on them and saves. The
 * generic overload that takes a function saves only when the function reports a change, while the
 * overloads that take an action always save. The device overload taking a stub converts the stub
 * to a reference and hands it to the reference overload.
 */
using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace CdsObjectsHelper.Editors
{
    [TypeGuid("{282dc5b2-1e16-4ea2-a76e-329d95a7cb0c}")]
    internal class EditorHelper : IEditorHelper
    {
        public bool TryModifyAndSave<TObject>(IMetaObjectStub stub, Func<IEditorObject<TObject>, bool> modify)
            where TObject : class
        {
            var editor = new EditorObject<TObject>(stub.ProjectHandle, stub.ObjectGuid);
            // The function's result alone decides the save, so a function that changes the object
            // but returns false leaves it unsaved.
            var changed = modify(editor);
            if (changed)
                editor.Save(true);
            return changed;
        }

        public void TryModifyAndSaveDevice(IMetaObjectStub deviceStub, Action<IEditorDevice> modify)
        {
            TryModifyAndSaveDevice(CodeObject.ObjectRef.ToObjectRef(deviceStub), modify);
        }

        /// <summary>What the action changes on the device is written back to the project.</summary>
        public void TryModifyAndSaveDevice(CodeObject.ObjectRef deviceRef, Action<IEditorDevice> modify)
        {
            var editor = new EditorDevice(deviceRef.ProjectHandle, deviceRef.ObjectGuid);
            modify(editor);
            editor.Save(true);
        }

        public IEditorDevice CreateEditorDevice(IMetaObjectStub deviceStub)
        {
            // A null stub gives null rather than an editor.
            return deviceStub == null ? null : new EditorDevice(deviceStub.ProjectHandle, deviceStub.ObjectGuid);
        }

        /// <summary>What the action changes on the object is written back to the project.</summary>
        public void TryModifyAndSave<TObject>(CodeObject.ObjectRef reference, Action<IEditorObject<TObject>> modify)
            where TObject : class
        {
            var editor = new EditorObject<TObject>(reference.ProjectHandle, reference.ObjectGuid);
            modify(editor);
            editor.Save(true);
        }
    }
}
