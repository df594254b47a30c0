/*
 * Wraps RtdInputsControl as the RTD inputs page of the IO connector editor. The control is built
 * from the editor's frame, and that is when it picks its binding and channel rows. Reload and Save
 * delegate, and a user cancellation during the compare-diff check or the save is shown as an
 * error.
 */
using AP = Evsatro.Devices.AP; // 048's own AP waits for its verifier chain; 051's hands out the same services.
using Evsatro.Resources;
using Evsatro.Utilities;
using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.DiagramEditor.ModulePages.IOsConnector
{
    [TypeGuid("6fd2ce77-5a20-4d3a-ad23-bdd7ffedb1c4")]
    class RtdInputsPage : IEditorPage, IConnectorConfigPage
    {
        private readonly IConnectorEditor _editor;

        private readonly RtdInputsControl _control;

        public RtdInputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            // IOsConnectorEditor creates this page only after the RTD adapter accepts the device.
            _control = new RtdInputsControl(editor.ConnectorEditorFrame);
        }

        public Control Control => _control;

        public Icon Icon => null;

        public string PageIdentifier => "RtdInputsPage";

        public string PageName => Strings.IoConnectorRtdInputsPage_Name;

        public void Reload(IConnector connector) =>
            _control.Reload();

        public void Save(IConnector connector)
        {
            try
            {
                CompareDiffHelper.LookingForCompareDiffView();
                _control.Save(connector);
            }
            catch (CancelledByUserException)
            {
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }
    }
}
