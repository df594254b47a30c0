/*
 * Presents a DigitalInputsPageControl as a page of the IO connector editor. The constructor builds
 * the control from the editor's frame, and Reload and Save forward to it. Save wraps the write in
 * a compare-diff check, and a cancellation from either step is caught and reported through the
 * message service.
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
    [TypeGuid("0A90E31F-F3BA-43D5-9BB5-B3F7E995522C")]
    public class DigitalInputsPage : IEditorPage, IConnectorConfigPage
    {
        #region fields

        private readonly IConnectorEditor _editor;

        private readonly DigitalInputsPageControl _control;

        #endregion

        #region constructors

        public DigitalInputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            _control = new DigitalInputsPageControl(editor.ConnectorEditorFrame);
        }

        #endregion

        #region IEditorPage Members

        public Control Control => _control;

        public Icon Icon => null;

        /// <summary>
        /// A fixed key, distinct from the identifiers of the sibling pages such as FastInputsPage
        /// and RtdInputsPage.
        /// </summary>
        public string PageIdentifier => "DigitalInputsPage";

        public string PageName => Strings.IoConnectorDigitalInputsPage_Name;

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
                // Any exception other than CancelledByUserException still propagates to the caller
                // of Save.
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }

        #endregion

    }
}
