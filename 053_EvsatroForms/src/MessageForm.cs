using Evsatro.Forms.Controls;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
// No part declares this namespace; nothing of it is used here.
// using _3S.ElreVia.Windows.Forms;

namespace Evsatro.Forms
{
    /// <summary>
    /// Class for MessageForm
    /// </summary>
    public class MessageForm : Form
    {

        #region fields
        /// <summary>
        /// Owns DontShowAgain, which receives this container, so the check box is disposed along
        /// with it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Its DialogResult closes the modal dialog. With the close button removed, this is the way
        /// out.
        /// </summary>
        private Button BtnOK;

        /// <summary>
        /// The label that shows the information text.
        /// </summary>
        public Label InformationLabel;

        /// <summary>
        /// The check box to not show this dialog again.
        /// </summary>
        public DontShowAgainCheckBox DontShowAgain;
        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageForm" /> class.
        /// </summary>
        public MessageForm()
        {
            InitializeComponent();
            // Assigned after InitializeComponent so it replaces any icon the designer set.
            this.Icon = Utilities.ProductOEMCustomization.FormIcon;
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets a value indicating whether [dont show again check box].
        /// </summary>
        /// <value><c>true</c> if [dont show again check box]; otherwise, <c>false</c>.</value>
        public bool DontShowAgainCheckBox { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Window class style that disables the close button.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Rule not apply.")]
        private const int CP_NOCLOSE_BUTTON = 0x200;

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            // Code linking to this getter must hold unmanaged-code permission.
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams myCp = base.CreateParams;
                // OR-ing the flag keeps the base class styles and only adds the no-close style.
                myCp.ClassStyle = myCp.ClassStyle | CP_NOCLOSE_BUTTON;
                return myCp;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="MessageForm"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only when InitializeComponent has not run.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Initializes the component.
        /// </summary> 
        private void InitializeComponent()
        {
            this.components = new Container();   
            this.BtnOK = new Button();
            this.InformationLabel = new Label();
            this.DontShowAgain = new DontShowAgainCheckBox(components);  
            this.SuspendLayout();    
            // BtnOk       
            this.BtnOK.DialogResult = DialogResult.OK;
            this.BtnOK.Location = new System.Drawing.Point(109, 77);
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.TabIndex = 0;
            this.BtnOK.Text = "&OK";
            this.BtnOK.UseVisualStyleBackColor = true;
            // 
            // InformationLabel
            // 
            this.InformationLabel.Location = new System.Drawing.Point(12, 9);
            this.InformationLabel.Name = "InformationLabel";
            this.InformationLabel.Size = new System.Drawing.Size(268, 60);
            this.InformationLabel.TabIndex = 2;
            this.InformationLabel.Text = "For recover the application loaded on the PC (upload) is required download the s" +
    "ource code using the command available on the \'File\' menu.";           
            // DontShowAgain
            this.DontShowAgain.AutoSize = true;
            this.DontShowAgain.Location = new System.Drawing.Point(12, 106);
            this.DontShowAgain.Name = "DontShowAgain";
            this.DontShowAgain.Size = new System.Drawing.Size(168, 17);
            this.DontShowAgain.TabIndex = 3;
            this.DontShowAgain.Target = null;
            this.DontShowAgain.Text = "Do not show this dialog again.";
            this.DontShowAgain.UseVisualStyleBackColor = true;           
            // MessageForm
            //    
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 127);
            this.Controls.Add(this.DontShowAgain);
            this.Controls.Add(this.InformationLabel);
            this.Controls.Add(this.BtnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Warning";               
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
