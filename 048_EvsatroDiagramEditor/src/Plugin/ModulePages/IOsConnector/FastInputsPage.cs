using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Forms.ModulePages.IOsConnector;
using Evsatro.Resources;
using Evsatro.Utilities;
using System.Windows.Forms;
using System.Drawing;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.IOsConnector
{
    /// <summary>
    /// Class <see cref="FastInputsPage" />.
    /// Implements the <see cref="IEditorPage" />
    /// Implements the <see cref="IConnectorConfigPage" />
    /// Implements the <see cref="IEditorPageAppearance" />
    /// </summary>
    /// <seealso cref="IEditorPage" />
    /// <seealso cref="IConnectorConfigPage" />
    /// <seealso cref="IEditorPageAppearance" />
    [TypeGuid("FE8F367F-114C-46FC-8DE0-1AEC56959F47")]
    public class FastInputsPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
    {
        #region Private Members

        /// <summary>
        /// The editor.
        /// </summary>
        private IConnectorEditor _editor;

        /// <summary>
        /// The control.
        /// </summary>
        private FastInputsPageControl _control;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FastInputsPage" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public FastInputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            // The control is created together with the page and bound to the editor's frame.
            // Reload and Save only forward to it.
            _control = new FastInputsPageControl(editor.ConnectorEditorFrame);
        }

        #endregion Constructors

        #region IEditorPage Implementations

        /// <summary>
        /// The general control of a page without buttons.
        /// </summary>
        public Control Control
        {
            get
            {
                return _control;
            }
        }

        /// <summary>
        /// Gets a bitmap representing tabs marking dirty state.
        /// </summary>
        public Icon Icon
        {
            get
            {
                // No tab icon is supplied for this page.
                return null;
            }
        }

        /// <summary>
        /// Gets an internal page identifier.
        /// </summary>
        public string PageIdentifier
        {
            get
            {
                // This fixed identifier is separate from the localised PageName below. It must
                // stay stable and distinct from the other pages' identifiers.
                return "FastInputsPage";
            }
        }

        /// <summary>
        /// Gets the name of the page to be shown in the UI.
        /// </summary>
        public string PageName
        {
            get
            {
                return Strings.IoConnectorFastInputsPage_Name;
            }
        }

        /// <summary>
        /// Reloads all editor views according to the documents elements. <br/>
        /// For devices this reloads the content of all connector editors.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Reload(IConnector connector)
        {
            // The connector argument is ignored; the control reloads through its own frame.
            _control.Reload();
        }

        /// <summary>
        /// Save the changes in the document. <br/>
        /// For devices this saves the content of all connector editors.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Save(IConnector connector)
        {
            try
            {
                // This runs before the control writes anything. A CancelledByUserException from
                // here or from the save skips the rest of the save. It ends in the message below
                // and is not rethrown.
                CompareDiffHelper.LookingForCompareDiffView();
                _control.Save(connector);
            }
            catch (_3S.ElreVia.Core.CancelledByUserException ex)
            {
                if (ex != null)
                {
                    VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        #endregion IEditorPage Implementations
    }
}
