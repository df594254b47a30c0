using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using System;
using System.Drawing;
using System.Windows.Forms;
using Evsatro.Forms.ModulePages.GeneralParameters;
using Evsatro.Resources;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.AllParameters
{
    /// <summary>
    /// Class <see cref="AllParametersPage" />.
    /// Implements the <see cref="IEditorPage" />
    /// Implements the <see cref="IEditorPageAppearance" />
    /// </summary>
    /// <seealso cref="IEditorPage" />
    /// <seealso cref="IEditorPageAppearance" />
    [TypeGuid("{6454e0ab-dc2f-4534-b3a8-c544fa1a9b9e}")]
    public class AllParametersPage : IEditorPage, IEditorPageAppearance
    {
        #region Private Fields

        /// <summary>
        /// The control
        /// </summary>
        private GeneralParametersControl _control;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AllParametersPage" /> class.
        /// </summary>
        /// <param name="dataElements">The data elements.</param>
        /// <param name="deviceEditor">The device editor.</param>
        public AllParametersPage(IDataElement[] dataElements, Editor deviceEditor)
        {
            // The control receives all data elements at construction. This page has no Save of its
            // own.
            _control = new GeneralParametersControl(dataElements, deviceEditor);
            // Each Dirty from the control is saved at once through OnDirty. Edits are written as
            // they happen rather than on an explicit page save.
            _control.Dirty += OnDirty;
            // When the control is disposed, its Dirty handler is detached, so no save can start
            // from a disposed control.
            _control.Disposed += OnControlDisposed;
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
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the page to be shown in the UI.
        /// </summary>
        public string PageName
        {
            get
            {
                return Strings.AllParametersPage_Name;
            }
        }

        /// <summary>
        /// Gets an internal page identifier.
        /// </summary>
        public string PageIdentifier
        {
            get
            {
                return "AllParametersPage";
            }
        }

        /// <summary>
        /// Reloads all editor views according to the documents elements. <br/>
        /// For devices this reloads the content of all connector editors.
        /// </summary>
        public void Reload()
        {
            // Reload only refreshes the control. The set of data elements stays as given to the
            // constructor.
            _control.Reload();
        }

        #endregion IEditorPage Implementations

        #region Private Methods

        /// <summary>
        /// Called when [control disposed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnControlDisposed(object sender, EventArgs e)
        {
            // Only Dirty is detached here. The Disposed subscription ends with the control itself.
            _control.Dirty -= OnDirty;
        }

        /// <summary>
        /// Called when [dirty].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDirty(object sender, EventArgs e)
        {
            // There are widgets that like to get saved automatically. This is what Dirty is fore.
            _control.Save();
        }

        #endregion Private Methods
    }
}
