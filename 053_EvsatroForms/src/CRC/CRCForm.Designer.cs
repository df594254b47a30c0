using System.ComponentModel;
using System.Windows.Forms;

namespace Evsatro.Forms.CRC
{
    partial class CRCForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.gbCRC = new System.Windows.Forms.GroupBox();
            this.lblStatusCRC = new System.Windows.Forms.Label();
            this.lblProjectCodeID = new System.Windows.Forms.Label();
            this.lblCpCodeID = new System.Windows.Forms.Label();
            this.tbCpCodeID = new System.Windows.Forms.TextBox();
            this.tbProjectCodeID = new System.Windows.Forms.TextBox();
            this.gbCRC.SuspendLayout();
            this.SuspendLayout(); 

            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.ImeMode = ImeMode.NoControl;
            this.buttonOk.Location = new System.Drawing.Point(384, 204);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;

            // 
            // gbCRC
            // 
            this.gbCRC.Controls.Add(this.tbProjectCodeID);
            this.gbCRC.Controls.Add(this.tbCpCodeID);
            this.gbCRC.Controls.Add(this.lblStatusCRC);
            this.gbCRC.Controls.Add(this.lblProjectCodeID);
            this.gbCRC.Controls.Add(this.lblCpCodeID);
            this.gbCRC.Location = new System.Drawing.Point(12, 24);
            this.gbCRC.Name = "gbCRC";
            this.gbCRC.Size = new System.Drawing.Size(447, 162);
            this.gbCRC.TabIndex = 5;
            this.gbCRC.TabStop = false;
            this.gbCRC.Text = "CRC";

            // 
            // lblStatusCRC
            // 
            this.lblStatusCRC.AutoSize = true;
            this.lblStatusCRC.Location = new System.Drawing.Point(14, 113);
            this.lblStatusCRC.Name = "lblStatusCRC";
            this.lblStatusCRC.Size = new System.Drawing.Size(368, 13);
            this.lblStatusCRC.TabIndex = 2;
            this.lblStatusCRC.Text = 
                "O Projeto aberto no MasterTool IEC XE é igual ao projeto carregado no CP.  ";

            // 
            // lblProjectCodeID
            // 
            this.lblProjectCodeID.AutoSize = true;
            this.lblProjectCodeID.Location = new System.Drawing.Point(14, 74);
            this.lblProjectCodeID.Name = "lblProjectCodeID";
            this.lblProjectCodeID.Size = new System.Drawing.Size(132, 13);
            this.lblProjectCodeID.TabIndex = 1;
            this.lblProjectCodeID.Text = "CRC do Projeto Compilado";

            // 
            // lblCpCodeID
            // 
            this.lblCpCodeID.AutoSize = true;
            this.lblCpCodeID.Location = new System.Drawing.Point(14, 36);
            this.lblCpCodeID.Name = "lblCpCodeID";
            this.lblCpCodeID.Size = new System.Drawing.Size(163, 13);
            this.lblCpCodeID.TabIndex = 0;
            this.lblCpCodeID.Text = "CRC do Projeto carregado no CP";

            // 
            // tbCpCodeID
            // 
            this.tbCpCodeID.Location = new System.Drawing.Point(183, 36);
            this.tbCpCodeID.Name = "tbCpCodeID";
            this.tbCpCodeID.ReadOnly = true;
            this.tbCpCodeID.Size = new System.Drawing.Size(241, 20);
            this.tbCpCodeID.TabIndex = 3;

            // 
            // tbProjectCodeID
            // 
            this.tbProjectCodeID.Location = new System.Drawing.Point(183, 67);
            this.tbProjectCodeID.Name = "tbProjectCodeID";
            this.tbProjectCodeID.ReadOnly = true;
            this.tbProjectCodeID.Size = new System.Drawing.Size(241, 20);
            this.tbProjectCodeID.TabIndex = 4;

            // 
            // ApplicationCRCForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(471, 239);
            this.Controls.Add(this.gbCRC);
            this.Controls.Add(this.buttonOk); 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "CRCForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ApplicationCRCCommandcs";
            this.Load += new System.EventHandler(this.ApplicationCRCForm_Load);
            this.gbCRC.ResumeLayout(false);
            this.gbCRC.PerformLayout();
            this.ResumeLayout(false);
        } 

        #endregion

        private Button buttonOk;
        private GroupBox gbCRC;
        private Label lblStatusCRC;
        private Label lblProjectCodeID;
        private Label lblCpCodeID;
        private TextBox tbProjectCodeID;
        private TextBox tbCpCodeID;
    }
}
