using System;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceEditorCIP.Parameters;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>
    /// Base of the connector editors of CIP targets: the pages show a data model that an
    /// UpdateHandler loads from the edited connector and saves back to it.
    /// </summary>
    public abstract class CIPTargetEditorBase : IConnectorEditor, IDisposable
    {
        private IConnectorEditorFrame _frame;
        private UpdateHandler _updateHandler;

        public IConnectorEditorFrame ConnectorEditorFrame
        {
            get { return _frame; }
            set
            {
                Dispose();
                _frame = value;
                if (_frame != null)
                {
                    _updateHandler = new UpdateHandler(this, Model);
                    _frame.ParameterChanged += _updateHandler.OnParameterChanged;
                }
            }
        }

        public int ConnectorId { get; set; }

        public bool HideGenericEditor
        {
            get { return true; }
        }

        public abstract IEditorPage[] Pages { get; }

        /// <summary>The data model the pages show.</summary>
        protected abstract IParameterDataModel Model { get; }

        public HideParameterDelegate GetParameterFilter()
        {
            return null;
        }

        public void Reload()
        {
            if (_updateHandler != null)
                _updateHandler.Reload();
        }

        public void Save(bool bCommit)
        {
            if (_updateHandler != null)
                _updateHandler.Save(bCommit);
        }

        public void Dispose()
        {
            if (_updateHandler != null)
            {
                _updateHandler.Dispose();
                _updateHandler = null;
            }
        }
    }
}
