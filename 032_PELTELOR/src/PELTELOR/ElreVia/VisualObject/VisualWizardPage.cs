/*
 * A wizard page control with a name text box and a symbol library selection control. OnLoad
 * initializes the library control and shows or hides it according to its ShowControl value. The
 * page exposes the selected libraries and that control's visibility to its caller, and its
 * validation always succeeds.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Views;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.OnlineHelp;

namespace PELTELOR.ElreVia.VisualObject
{
    [AssociatedOnlineHelpTopicAttribute("core_Visualization.chm::/_visu_editor.htm")]
    [AssociatedOnlineHelpTopicAttribute("core_Visualization.chm::/f_visualization_editor.htm")]
    [AssociatedOnlineHelpTopicAttribute("core_Visualization.chm::/f_visualization_editor.htm")]
    public class VisualWizardPage : UserControl, IValidateableControl
    {
        private ResourceManager _resourceMgr = new ResourceManager(typeof(Strings));
        private Label _nameLabel;
        private TextBox _nameTextBox;
        private AvailableSymbolLibrariesControl _symbolLibs;

        private Container components = null;

        public VisualWizardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives callers the name text box itself rather than its text.
        /// </summary>
        internal Control ObjectNameControl { get { return _nameTextBox; } }

        public IEnumerable<ISymbolLibraryInfo> VisuSymbolLibraryInfos { get { return _symbolLibs.VisuSymbolLibraryInfos; } }

        /// <summary>
        /// Reports the visibility set in OnLoad, so it matches ShowControl only after the page has
        /// loaded.
        /// </summary>
        public bool IsAvailableSymbolLibrariesControlVisible { get { return _symbolLibs.Visible; } }

        #region Wizard
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The control must be initialized before ShowControl is read on the next line.
            _symbolLibs.Initialize(false);

            if (!_symbolLibs.ShowControl)
            {
                _symbolLibs.Visible = false;
                // Invalidate(true) also repaints the child controls, so the layout reflects the
                // changed visibility.
                Invalidate(true);
            }
            else
            {
                _symbolLibs.Visible = true;
                Invalidate(true);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualWizardPage));
            this._nameLabel = new System.Windows.Forms.Label();
            this._nameTextBox = new System.Windows.Forms.TextBox();
            this._symbolLibs = new PELTELOR.ElreVia.VisualObject.AvailableSymbolLibrariesControl();
            this.SuspendLayout();
            // 
            // _nameLabel
            // 
            resources.ApplyResources(this._nameLabel, "_nameLabel");
            this._nameLabel.Name = "_nameLabel";
            // 
            // _nameTextBox
            // 
            resources.ApplyResources(this._nameTextBox, "_nameTextBox");
            this._nameTextBox.Name = "_nameTextBox";
            // 
            // _symbolLibs
            // 
            resources.ApplyResources(this._symbolLibs, "_symbolLibs");
            this._symbolLibs.Name = "_symbolLibs";
            // 
            // VisualWizardPage
            // 
            this.Controls.Add(this._symbolLibs);
            this.Controls.Add(this._nameTextBox);
            this.Controls.Add(this._nameLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "VisualWizardPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Always accepts the page and leaves both reference arguments unchanged.
        /// </summary>
        public bool Validate(ref string stMessage, ref Control failedControl)
        {
            return true;
        }
    }
}
