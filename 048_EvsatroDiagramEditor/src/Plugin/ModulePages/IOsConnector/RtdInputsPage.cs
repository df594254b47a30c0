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
    /// Class <see cref="RtdInputsPage" />.
    /// Implements the <see cref="IEditorPage" />
    /// Implements the <see cref="IConnectorConfigPage" />
    /// Implements the <see cref="IEditorPageAppearance" />
    /// </summary>
    /// <seealso cref="IEditorPage" />
    /// <seealso cref="IConnectorConfigPage" />
    /// <seealso cref="IEditorPageAppearance" />
    [TypeGuid("6fd2ce77-5a20-4d3a-ad23-bdd7ffedb1c4")]
    internal class RtdInputsPage : IEditorPage, IConnectorConfigPage, IEditorPageAppearance
    {
        #region Private Members

        /// <summary>
        /// The editor
        /// </summary>
        private IConnectorEditor _editor;

        /// <summary>
        /// The control
        /// </summary>
        private RtdInputsControl _control;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RtdInputsPage" /> class.
        /// </summary>
        /// <param name="editor">The editor.</param>
        public RtdInputsPage(IConnectorEditor editor)
        {
            _editor = editor;
            _control = new RtdInputsControl(editor.ConnectorEditorFrame);
        }

        #endregion Constructors

        #region IEditorPage Implementations

        /// <summary>
        /// The general control of a page without buttons.
        /// </summary>
        public System.Windows.Forms.Control Control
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
                return "RtdInputsPage";
            }
        }

        /// <summary>
        /// Gets the name of the page to be shown in the UI.
        /// </summary>
        public string PageName
        {
            get
            {
                return Strings.IoConnectorRtdInputsPage_Name;
            }
        }

        /// <summary>
        /// Reloads all editor views according to the documents elements. <br/>
        /// For devices this reloads the content of all connector editors.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Reload(IConnector connector)
        {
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
