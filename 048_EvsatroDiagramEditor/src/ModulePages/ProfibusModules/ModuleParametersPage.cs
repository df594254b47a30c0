using System;
using System.Windows.Forms;
using Evsatro.Forms.ModulePages.GeneralParameters; // 053's control is the copy built
using Evsatro.Resources;
using Evsatro.Utilities;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;

namespace Evsatro.DiagramEditor.ModulePages.ProfibusModules
{
    /// <summary>
    /// Editor page for ModuleParameters.
    /// </summary>
    [TypeGuid("{b74fc63c-2c30-45e1-bd2c-62ed7564a8ae}")]
    public class ModuleParametersPage : IEditorPage, IEditorPageAppearance
    {
        private GeneralParametersControl _control;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleParametersPage"/> class.
        /// </summary>
        /// <param name="dataElements">The data elements.</param>
        /// <param name="deviceEditor">The device editor.</param>
        public ModuleParametersPage(IDataElement[] dataElements, Evsatro.Utilities.Editor deviceEditor)
        {
            this._control = new GeneralParametersControl(dataElements, deviceEditor);
            this._control.Dirty += new EventHandler(this.OnDirty);
            this._control.Disposed += new EventHandler(this.OnControlDisposed);
        }

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>The control.</value>
        public Control Control
        {
            get
            {
                return this._control;
            }
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public System.Drawing.Icon Icon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        /// <value>The name of the page.</value>
        public string PageName
        {
            get
            {
                return Strings.ModuleParametersPage_Name;
            }
        }

        /// <summary>
        /// Gets the page identifier.
        /// </summary>
        /// <value>The page identifier.</value>
        public string PageIdentifier
        {
            get
            {
                return "ModuleParametersPage";
            }
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        public void Reload()
        {
            this._control.Reload();
        }

        /// <summary>
        /// Called when the control is disposed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event args.</param>
        private void OnControlDisposed(object sender, EventArgs e)
        {
            // Detaching Dirty on dispose keeps a disposed control from calling Save.
            this._control.Dirty -= new EventHandler(this.OnDirty);
        }

        /// <summary>
        /// Every change is saved at once; this page has no separate apply step.
        /// </summary>
        private void OnDirty(object sender, EventArgs e)
        {
            this._control.Save();
        }
    }
}
