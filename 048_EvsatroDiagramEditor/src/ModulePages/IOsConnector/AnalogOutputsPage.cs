/*
 * Hosts an AnalogOutputsControl as a page of the IO connector editor, creating the control once
 * from the editor's frame and forwarding Reload and Save to it. Save first calls the compare-diff
 * check, then the control's Save; only CancelledByUserException is caught and reported.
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
    [TypeGuid("62ae32ad-c52b-4c5b-9a73-0c9510aa9bd2")]
    class AnalogOutputsPage : IEditorPage, IConnectorConfigPage
    {
        private readonly IConnectorEditor _editor;

        private readonly AnalogOutputsControl _control;

        public AnalogOutputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            _control = new AnalogOutputsControl(editor.ConnectorEditorFrame);
        }

        public Control Control => _control;

        public Icon Icon => null;

        public string PageIdentifier => "AnalogOutputsPage";

        public string PageName => Strings.IoConnectorAnalogOutputsPage_Name;

        public void Reload(IConnector connector) =>
            _control.Reload();

        public void Save(IConnector connector)
        {
            try
            {
                // If this check throws the cancellation exception, the control's Save below is
                // skipped and this page writes nothing.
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
