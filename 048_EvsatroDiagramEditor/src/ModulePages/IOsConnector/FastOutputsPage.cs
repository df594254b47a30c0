/*
 * Hosts a FastOutputsPageControl as one page of the IO connector editor, built once from the
 * editor's frame. Reload and Save pass through to the control, and a CancelledByUserException
 * during saving is reported to the user instead of being rethrown.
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
    [TypeGuid("D2015B50-E57F-4FB6-8327-9F20DADCD622")]
    public class FastOutputsPage : IEditorPage, IConnectorConfigPage
    {
        #region fields

        private readonly IConnectorEditor _editor;

        private readonly FastOutputsPageControl _control;

        #endregion

        #region constructors

        public FastOutputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            _control = new FastOutputsPageControl(editor.ConnectorEditorFrame);
        }

        #endregion

        #region IEditorPage Members

        public Control Control => _control;

        public Icon Icon => null;

        public string PageIdentifier => "FastOutputsPage";

        public string PageName => Strings.IoConnectorFastOutputsPage_Name;

        /// <summary>
        /// Reload passes no connector down; the control reloads on its own.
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
                // The save then counts as cancelled; the error text comes from the CPU parameters
                // page's resource string, which every page here uses.
                AP.Deps.Engine.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
            }
        }

        #endregion

    }
}
