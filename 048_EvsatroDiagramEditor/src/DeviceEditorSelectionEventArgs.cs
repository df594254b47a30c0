/*
 * Carries an editor view and a device to a handler, which may redirect to another editor by
 * calling OpenDifferentEditor; that call both cancels and records the factory GUID to open
 * instead.
 */
using _3S.ElreVia.Core.Views;
using System;
using System.ComponentModel;

namespace Evsatro.DiagramEditor
{
    public class DeviceEditorSelectionEventArgs : CancelEventArgs
    {
        private IEditorView _editor;
        private _3S.ElreVia.DeviceObject.IDeviceObject _device;
        private Guid _factoryGuid;

        public DeviceEditorSelectionEventArgs(IEditorView editor, _3S.ElreVia.DeviceObject.IDeviceObject device)
        {
            _editor = editor;
            _device = device;
        }

        public IEditorView Editor => _editor;

        public _3S.ElreVia.DeviceObject.IDeviceObject Device => _device;

        public Guid EditorFactory => _factoryGuid;

        /// <summary>
        /// Read-only through this type, so cancelling here always goes with a factory GUID;
        /// EditorFactory stays Guid.Empty otherwise.
        /// </summary>
        new public bool Cancel => base.Cancel;

        public void OpenDifferentEditor(Guid editorFactoryToOpen)
        {
            base.Cancel = true;
            _factoryGuid = editorFactoryToOpen;
        }
    }
}
