using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.ModulePages.CPU;
using Evsatro.Resources;
using Evsatro.Utilities;
using System.Drawing;
using System.Windows.Forms;

namespace Evsatro.DiagramEditor.Plugin.ModulePages.CPU
{
    /// <summary>
    /// Class <see cref="CpuSynchronismPage" />.
    /// Implements the <see cref="IEditorPage" />
    /// Implements the <see cref="IEditorPageAppearance" />
    /// </summary>
    /// <seealso cref="IEditorPage" />
    /// <seealso cref="IEditorPageAppearance" />
    [TypeGuid("{d9bb9761-2f0b-494b-8f1a-4f33a3e99ab6}")]
    public class CpuSynchronismPage : IEditorPage, IEditorPageAppearance
    {
        #region Private Members

        /// <summary>
        /// The control
        /// </summary>
        private CpuSynchronismControl _control;

        /// <summary>
        /// The module type
        /// </summary>
        private int _moduleType;

        /// <summary>
        /// The editor frame
        /// </summary>
        private IDeviceEditorFrame _editorFrame;

        /// <summary>
        /// The is reloading
        /// </summary>
        bool _isReloading;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CpuSynchronismPage" /> class.
        /// </summary>
        /// <param name="editorFrame">The editor frame.</param>
        /// <param name="moduleType">Type of the module.</param>
        public CpuSynchronismPage(IDeviceEditorFrame editorFrame, int moduleType)
        {
            _editorFrame = editorFrame;
            _moduleType = moduleType;
            // The control gets no frame. The connector is looked up again and passed to it on
            // every Reload and Save.
            _control = new CpuSynchronismControl();

            // Every Dirty from the control saves immediately through Save.
            _control.Dirty += OnDirty;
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
                return Strings.CpuSynchronismPage_Name;
            }
        }

        /// <summary>
        /// Gets an internal page identifier.
        /// </summary>
        public string PageIdentifier
        {
            get
            {
                return "CpuSNTPConfiguration";
            }
        }

        /// <summary>
        /// Reloads all editor views according to the documents elements. <br/>
        /// For devices this reloads the content of all connector editors.
        /// </summary>
        public void Reload()
        {
            try
            {
                // Any Dirty raised while values are loaded reaches Save with this flag set and is
                // ignored. Without the flag, loading would write the values straight back.
                _isReloading = true;
                _control.Reload(GetConnector(false));
            }
            finally
            {
                // The flag is reset even if loading throws. A flag left at true would make every
                // later Save return early.
                _isReloading = false;
            }
        }

        /// <summary>
        /// Save the changes in the document. <br/>
        /// For devices this saves the content of all connector editors.
        /// </summary>
        public void Save()
        {
            // Saves triggered by the reload above stop here.
            if (_isReloading)
                return;

            try
            {
                CompareDiffHelper.LookingForCompareDiffView();
                // The device is requested with modify set to true for writing, unlike Reload,
                // which passes false.
                IConnector connector = GetConnector(true);
                if (connector != null) 
                {
                    _control.Save(connector);
                }
                else
                {
                    // If no connector of this module type is found, the edit is not written and
                    // the control is reloaded instead.
                    Reload();
                }
            }
            catch (_3S.ElreVia.Core.CancelledByUserException ex)
            {
                if (ex != null)
                {
                    // A cancellation in the compare-view check or the save ends here with this
                    // message and is not rethrown.
                    VeltebexMessageBox.ShowError(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
        }

        #endregion IEditorPage Implementations

        #region Private Methods

        /// <summary>
        /// Event handler that will be called when [control disposed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnControlDisposed(object sender, System.EventArgs e)
        {
            // Dirty is detached when the control is disposed, so no save starts from a disposed
            // control.
            _control.Dirty -= OnDirty;
        }

        /// <summary>
        /// Called when [dirty].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnDirty(object sender, System.EventArgs e)
        {
             Save();
        }

        private IConnector GetConnector(bool modify)
        {
            // The module type given to the constructor selects which connector of the device this
            // page reads and writes.
            return ParameterHelper.GetConnector(_editorFrame.GetDeviceObject(modify), _moduleType);
        }

        private IConnector GetMasterToolConnector(bool modify)
        {
            return ParameterHelper.GetMasterToolConnector(_editorFrame.GetDeviceObject(modify));
        }

        #endregion Private Methods
    }
}
