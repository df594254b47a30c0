/*
 * InitializeComponent builds a fixed 392 by 111 dialog with the message label at the top, the
 * check box under it and OK to the right. The form icon is set once layout is done.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Evsatro.Forms.Controls;

namespace Evsatro.Forms
{
    /// <summary>
    /// A message with an OK button and a "do not show again" check box, whose choice the caller
    /// reads back from DontShowAgainCheckBoxCurrentConsumption after the dialog closes.
    /// </summary>
    public class PromptBox : Form
    {
        private IContainer components;

        private Button btnOK;

        /// <summary>
        /// The label that shows the message.
        /// </summary>
        public Label lbMessage;

        /// <summary>
        /// The check box that sets DontShowAgainCheckBoxCurrentConsumption.
        /// </summary>
        public DontShowAgainCheckBoxCurrentConsumption dontShowAgainCheckBoxCurrentConsumption;

        public PromptBox()
        {
            InitializeComponent();
            this.Icon = Utilities.ProductOEMCustomization.FormIcon;
        }

        /// <summary>
        /// Whether the message is not to be shown again.
        /// </summary>
        public bool DontShowAgainCheckBoxCurrentConsumption { get; set; }

        /// <summary>
        /// Disposes the container the check box was created with, then the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter presses OK through AcceptButton, which returns DialogResult.OK. There is no cancel
        /// button, so closing the window gives DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.btnOK = new Button();
            this.lbMessage = new Label();
            this.dontShowAgainCheckBoxCurrentConsumption = new DontShowAgainCheckBoxCurrentConsumption(components);
            this.SuspendLayout();
            this.lbMessage.Location = new System.Drawing.Point(12, 9);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(368, 60);
            this.lbMessage.TabIndex = 0;
            this.dontShowAgainCheckBoxCurrentConsumption.AutoSize = true;
            this.dontShowAgainCheckBoxCurrentConsumption.Location = new System.Drawing.Point(12, 80);
            this.dontShowAgainCheckBoxCurrentConsumption.Name = "dontShowAgainCheckBoxCurrentConsumption";
            this.dontShowAgainCheckBoxCurrentConsumption.TabIndex = 1;
            this.dontShowAgainCheckBoxCurrentConsumption.UseVisualStyleBackColor = true;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(305, 76);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 111);
            this.Controls.Add(this.dontShowAgainCheckBoxCurrentConsumption);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PromptBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
