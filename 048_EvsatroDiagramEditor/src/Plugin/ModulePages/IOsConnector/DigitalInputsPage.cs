using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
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
    /// Class <see cref="DigitalInputsPage" />.
    /// Implements the <see cref="IEditorPage" />
    /// Implements the <see cref="IConnectorConfigPage" />
    /// Implements the <see cref="IEditorPageAppearance" />
    /// </summary>
    /// <seealso cref="IEditorPage" />
    /// <seealso cref="IConnectorConfigPage" />
    /// <seealso cref="IEditorPageAppearance" />
    [TypeGuid("0A90E31F-F3BA-43D5-9BB5-B3F7E995522C")]
    public class DigitalInputsPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
    {
        #region Private Members

        /// <summary>
        /// The editor.
        /// </summary>
        private IConnectorEditor _editor;

        /// <summary>
        /// The control.
        /// </summary>
        private DigitalInputsPageControl _control;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalInputsPage" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public DigitalInputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            // The control is built with the page and bound to the editor's frame. Reload and Save
            // only delegate to it.
            _control = new DigitalInputsPageControl(editor.ConnectorEditorFrame);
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
                // This fixed identifier is kept apart from the localised PageName. It must stay
                // stable and differ from the other I/O pages' identifiers.
                return "DigitalInputsPage";
            }
        }

        /// <summary>
        /// Gets the name of the page to be shown in the UI.
        /// </summary>
        public string PageName
        {
            get
            {
                return Strings.IoConnectorDigitalInputsPage_Name;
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
                // This is checked before the control saves. If either call throws
                // CancelledByUserException, the remaining save work is skipped. The user sees the
                // compare-view error and the exception does not leave this method.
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
