/*
 * Wraps an AnalogInputsControl as one page of the IO connector editor. The control is built from
 * the editor's frame at construction, and Reload hands straight to it. Save runs a compare-diff
 * check before letting the control write its values. A CancelledByUserException from either step
 * is turned into an error message instead of propagating.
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
    [TypeGuid("d233120d-2bc0-4658-a416-1a811d22dc46")]
    class AnalogInputsPage : IEditorPage, IConnectorConfigPage
    {
        private readonly IConnectorEditor _editor;

        private readonly AnalogInputsControl _control;

        public AnalogInputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            _control = new AnalogInputsControl(editor.ConnectorEditorFrame);
        }

        public Control Control => _control;

        public Icon Icon => null;

        public string PageIdentifier => "AnalogInputsPage";

        public string PageName => Strings.IoConnectorAnalogInputsPage_Name;

        /// <summary>
        /// The connector argument is not passed on; the control reloads through what it was given
        /// from the editor frame.
        /// </summary>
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
