using System;
using System.ComponentModel;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Data for open different device editor event.
    /// </summary>
    public class DeviceEditorSelectionEventArgs : CancelEventArgs
    {
        private IEditorView _editor;
        private IDeviceObject _device;
        private Guid _factoryGuid;

        /// <inheritdoc/>
        public DeviceEditorSelectionEventArgs(IEditorView editor, IDeviceObject device)
        {
            _editor = editor;
            _device = device;
        }

        /// <summary>
        /// Gets Device editor.
        /// </summary>
        public IEditorView Editor
        {
            get
            {
                return _editor;
            }
        }

        /// <summary>
        /// Gets Device.
        /// </summary>
        public IDeviceObject Device
        {
            get
            {
                return _device;
            }
        }

        /// <summary>
        /// Gets factory guid for target editor.
        /// </summary>
        public Guid EditorFactory
        {
            get
            {
                // This stays Guid.Empty until OpenDifferentEditor is called.
                return _factoryGuid;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is cancelled.
        /// </summary>
        public new bool Cancel
        {
            get
            {
                return base.Cancel;
            }
        }

        /// <summary>
        /// Cancels the operation and opens different device editor.
        /// </summary>
        /// <param name="editorFactoryToOpen">Different device editor.</param>
        public void OpenDifferentEditor(Guid editorFactoryToOpen)
        {
            base.Cancel = true;
            _factoryGuid = editorFactoryToOpen;
        }
    }
}
