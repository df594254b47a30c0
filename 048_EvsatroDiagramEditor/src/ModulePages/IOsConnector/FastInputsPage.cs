/*
 * Wraps a FastInputsPageControl so the IO connector editor can show it as a page; the control is
 * created once from the editor's frame and lives as long as the page. Reload and Save only
 * delegate, with Save guarded by the compare-diff check.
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
    [TypeGuid("FE8F367F-114C-46FC-8DE0-1AEC56959F47")]
    public class FastInputsPage : IEditorPage, IConnectorConfigPage
    {
        #region fields

        private readonly IConnectorEditor _editor;

        private readonly FastInputsPageControl _control;

        #endregion

        #region constructors

        public FastInputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            _control = new FastInputsPageControl(editor.ConnectorEditorFrame);
        }

        #endregion

        #region IEditorPage Members

        public Control Control => _control;

        public Icon Icon => null;

        public string PageIdentifier => "FastInputsPage";

        public string PageName => Strings.IoConnectorFastInputsPage_Name;

        /// <summary>
        /// Ignores its connector argument; the control reloads from what it was given at
        /// construction.
        /// </summary>
        public void Reload(IConnector connector) =>
            _control.Reload();

        public void Save(IConnector connector)
        {
            try
            {
                // Runs before the save, so a cancellation raised here stops the control from
                // saving and yields the error message instead.
                CompareDiffHelper.LookingForCompareDiffView();
                _control.Save(connector);
            }
            catch (CancelledByUserException)
            {
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }

        #endregion

    }
}
