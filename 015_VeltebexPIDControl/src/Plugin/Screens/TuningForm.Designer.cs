using Evsatro.Forms.Controls;

namespace Veltebex.PIDControl.Plugin.Screens
{
    partial class TuningForm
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TuningForm));
            this.startButton = new System.Windows.Forms.Button();
            this.tfText = new System.Windows.Forms.TextBox();
            this.tfLabel = new System.Windows.Forms.Label();
            this.mvStepLabel = new System.Windows.Forms.Label();
            this.tfUnitLabel = new System.Windows.Forms.Label();
            this.mvStepUnitText = new System.Windows.Forms.Label();
            this.mvStepNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gpLabel = new System.Windows.Forms.Label();
            this.tiLabel = new System.Windows.Forms.Label();
            this.tdLabel = new System.Windows.Forms.Label();
            this.gpText = new System.Windows.Forms.TextBox();
            this.tiText = new System.Windows.Forms.TextBox();
            this.tdText = new System.Windows.Forms.TextBox();
            this.tiUnitLabel = new System.Windows.Forms.Label();
            this.tdUnitLabel = new System.Windows.Forms.Label();
            this.writeButton = new System.Windows.Forms.Button();
            this.tuneMethodCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.stoppingCriteriaCheck = new System.Windows.Forms.CheckBox();
            this.autosetupParametersGroup = new System.Windows.Forms.GroupBox();
            this.autosetupSettingsGroup = new System.Windows.Forms.GroupBox();
            this.pidParametersPage = new System.Windows.Forms.TabPage();
            this.parametersGroup = new System.Windows.Forms.TabControl();
            this.processParametersPage = new System.Windows.Forms.TabPage();
            this.gsText = new System.Windows.Forms.TextBox();
            this.gsLabel = new System.Windows.Forms.Label();
            this.tdeLabel = new System.Windows.Forms.Label();
            this.tcLabel = new System.Windows.Forms.Label();
            this.tdeText = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tcText = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.stopButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.mvStepNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.autosetupParametersGroup.SuspendLayout();
            this.autosetupSettingsGroup.SuspendLayout();
            this.pidParametersPage.SuspendLayout();
            this.parametersGroup.SuspendLayout();
            this.processParametersPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // startButton
            // 
            resources.ApplyResources(this.startButton, "startButton");
            this.startButton.Name = "startButton";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // tfText
            // 
            this.tfText.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tfText, "tfText");
            this.tfText.Name = "tfText";
            this.tfText.TextChanged += new System.EventHandler(this.OnValueChange);
            this.tfText.Enter += new System.EventHandler(this.EnterDisabledText);
            // 
            // tfLabel
            // 
            resources.ApplyResources(this.tfLabel, "tfLabel");
            this.tfLabel.Name = "tfLabel";
            // 
            // mvStepLabel
            // 
            resources.ApplyResources(this.mvStepLabel, "mvStepLabel");
            this.mvStepLabel.Name = "mvStepLabel";
            // 
            // tfUnitLabel
            // 
            resources.ApplyResources(this.tfUnitLabel, "tfUnitLabel");
            this.tfUnitLabel.Name = "tfUnitLabel";
            // 
            // mvStepUnitText
            // 
            resources.ApplyResources(this.mvStepUnitText, "mvStepUnitText");
            this.mvStepUnitText.Name = "mvStepUnitText";
            // 
            // mvStepNud
            // 
            this.mvStepNud.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.mvStepNud, "mvStepNud");
            this.mvStepNud.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.mvStepNud.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.mvStepNud.Name = "mvStepNud";
            this.mvStepNud.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.mvStepNud.ValueChanged += new System.EventHandler(this.OnValueChange);
            this.mvStepNud.Enter += new System.EventHandler(this.EnterDisabledText);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // gpLabel
            // 
            resources.ApplyResources(this.gpLabel, "gpLabel");
            this.gpLabel.Name = "gpLabel";
            // 
            // tiLabel
            // 
            resources.ApplyResources(this.tiLabel, "tiLabel");
            this.tiLabel.Name = "tiLabel";
            // 
            // tdLabel
            // 
            resources.ApplyResources(this.tdLabel, "tdLabel");
            this.tdLabel.Name = "tdLabel";
            // 
            // gpText
            // 
            this.gpText.BackColor = System.Drawing.SystemColors.Control;
            this.gpText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.gpText, "gpText");
            this.gpText.Name = "gpText";
            this.gpText.Enter += new System.EventHandler(this.EnterDisabledText);
            // 
            // tiText
            // 
            this.tiText.BackColor = System.Drawing.SystemColors.Control;
            this.tiText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tiText, "tiText");
            this.tiText.Name = "tiText";
            this.tiText.Enter += new System.EventHandler(this.EnterDisabledText);
            // 
            // tdText
            // 
            this.tdText.BackColor = System.Drawing.SystemColors.Control;
            this.tdText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tdText, "tdText");
            this.tdText.Name = "tdText";
            this.tdText.Enter += new System.EventHandler(this.EnterDisabledText);
            // 
            // tiUnitLabel
            // 
            resources.ApplyResources(this.tiUnitLabel, "tiUnitLabel");
            this.tiUnitLabel.Name = "tiUnitLabel";
            // 
            // tdUnitLabel
            // 
            resources.ApplyResources(this.tdUnitLabel, "tdUnitLabel");
            this.tdUnitLabel.Name = "tdUnitLabel";
            // 
            // writeButton
            // 
            resources.ApplyResources(this.writeButton, "writeButton");
            this.writeButton.Name = "writeButton";
            this.writeButton.UseVisualStyleBackColor = true;
            this.writeButton.Click += new System.EventHandler(this.writeButton_Click);
            // 
            // tuneMethodCombo
            // 
            this.tuneMethodCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tuneMethodCombo.FormattingEnabled = true;
            this.tuneMethodCombo.Items.AddRange(new object[] {
            resources.GetString("tuneMethodCombo.Items"),
            resources.GetString("tuneMethodCombo.Items1")});
            resources.ApplyResources(this.tuneMethodCombo, "tuneMethodCombo");
            this.tuneMethodCombo.Name = "tuneMethodCombo";
            this.tuneMethodCombo.SelectedIndexChanged += new System.EventHandler(this.OnValueChange);
            this.tuneMethodCombo.Enter += new System.EventHandler(this.EnterDisabledText);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // stoppingCriteriaCheck
            // 
            resources.ApplyResources(this.stoppingCriteriaCheck, "stoppingCriteriaCheck");
            this.stoppingCriteriaCheck.Name = "stoppingCriteriaCheck";
            this.stoppingCriteriaCheck.UseVisualStyleBackColor = true;
            this.stoppingCriteriaCheck.MouseClick += new System.Windows.Forms.MouseEventHandler(this.stoppingCriteriaCheck_MouseClick);
            // 
            // autosetupParametersGroup
            // 
            this.autosetupParametersGroup.Controls.Add(this.tfText);
            this.autosetupParametersGroup.Controls.Add(this.tfLabel);
            this.autosetupParametersGroup.Controls.Add(this.mvStepLabel);
            this.autosetupParametersGroup.Controls.Add(this.tfUnitLabel);
            this.autosetupParametersGroup.Controls.Add(this.mvStepUnitText);
            this.autosetupParametersGroup.Controls.Add(this.mvStepNud);
            resources.ApplyResources(this.autosetupParametersGroup, "autosetupParametersGroup");
            this.autosetupParametersGroup.Name = "autosetupParametersGroup";
            this.autosetupParametersGroup.TabStop = false;
            // 
            // autosetupSettingsGroup
            // 
            this.autosetupSettingsGroup.Controls.Add(this.tuneMethodCombo);
            this.autosetupSettingsGroup.Controls.Add(this.label1);
            this.autosetupSettingsGroup.Controls.Add(this.stoppingCriteriaCheck);
            resources.ApplyResources(this.autosetupSettingsGroup, "autosetupSettingsGroup");
            this.autosetupSettingsGroup.Name = "autosetupSettingsGroup";
            this.autosetupSettingsGroup.TabStop = false;
            // 
            // pidParametersPage
            // 
            this.pidParametersPage.BackColor = System.Drawing.SystemColors.Control;
            this.pidParametersPage.Controls.Add(this.gpText);
            this.pidParametersPage.Controls.Add(this.gpLabel);
            this.pidParametersPage.Controls.Add(this.tiLabel);
            this.pidParametersPage.Controls.Add(this.tdLabel);
            this.pidParametersPage.Controls.Add(this.tiText);
            this.pidParametersPage.Controls.Add(this.tdUnitLabel);
            this.pidParametersPage.Controls.Add(this.tdText);
            this.pidParametersPage.Controls.Add(this.tiUnitLabel);
            resources.ApplyResources(this.pidParametersPage, "pidParametersPage");
            this.pidParametersPage.Name = "pidParametersPage";
            // 
            // parametersGroup
            // 
            this.parametersGroup.Controls.Add(this.pidParametersPage);
            this.parametersGroup.Controls.Add(this.processParametersPage);
            resources.ApplyResources(this.parametersGroup, "parametersGroup");
            this.parametersGroup.MinimumSize = new System.Drawing.Size(180, 0);
            this.parametersGroup.Name = "parametersGroup";
            this.parametersGroup.SelectedIndex = 0;
            this.parametersGroup.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            // 
            // processParametersPage
            // 
            this.processParametersPage.BackColor = System.Drawing.SystemColors.Control;
            this.processParametersPage.Controls.Add(this.gsText);
            this.processParametersPage.Controls.Add(this.gsLabel);
            this.processParametersPage.Controls.Add(this.tdeLabel);
            this.processParametersPage.Controls.Add(this.tcLabel);
            this.processParametersPage.Controls.Add(this.tdeText);
            this.processParametersPage.Controls.Add(this.label5);
            this.processParametersPage.Controls.Add(this.tcText);
            this.processParametersPage.Controls.Add(this.label6);
            resources.ApplyResources(this.processParametersPage, "processParametersPage");
            this.processParametersPage.Name = "processParametersPage";
            // 
            // gsText
            // 
            this.gsText.BackColor = System.Drawing.SystemColors.Control;
            this.gsText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.gsText, "gsText");
            this.gsText.Name = "gsText";
            this.gsText.Enter += new System.EventHandler(this.LoseFocus);
            // 
            // gsLabel
            // 
            resources.ApplyResources(this.gsLabel, "gsLabel");
            this.gsLabel.Name = "gsLabel";
            // 
            // tdeLabel
            // 
            resources.ApplyResources(this.tdeLabel, "tdeLabel");
            this.tdeLabel.Name = "tdeLabel";
            // 
            // tcLabel
            // 
            resources.ApplyResources(this.tcLabel, "tcLabel");
            this.tcLabel.Name = "tcLabel";
            // 
            // tdeText
            // 
            this.tdeText.BackColor = System.Drawing.SystemColors.Control;
            this.tdeText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tdeText, "tdeText");
            this.tdeText.Name = "tdeText";
            this.tdeText.Enter += new System.EventHandler(this.LoseFocus);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tcText
            // 
            this.tcText.BackColor = System.Drawing.SystemColors.Control;
            this.tcText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.tcText, "tcText");
            this.tcText.Name = "tcText";
            this.tcText.Enter += new System.EventHandler(this.LoseFocus);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // stopButton
            // 
            resources.ApplyResources(this.stopButton, "stopButton");
            this.stopButton.Name = "stopButton";
            this.stopButton.Text = Properties.Resources.Stop_Text;
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // TuningForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.parametersGroup);
            this.Controls.Add(this.autosetupSettingsGroup);
            this.Controls.Add(this.autosetupParametersGroup);
            this.Controls.Add(this.writeButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.startButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TuningForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TuningForm_FormClosing);
            this.Load += new System.EventHandler(this.TuningForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TuningForm_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.mvStepNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.autosetupParametersGroup.ResumeLayout(false);
            this.autosetupParametersGroup.PerformLayout();
            this.autosetupSettingsGroup.ResumeLayout(false);
            this.autosetupSettingsGroup.PerformLayout();
            this.pidParametersPage.ResumeLayout(false);
            this.pidParametersPage.PerformLayout();
            this.parametersGroup.ResumeLayout(false);
            this.processParametersPage.ResumeLayout(false);
            this.processParametersPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.TextBox tfText;
        private System.Windows.Forms.Label tfLabel;
        private System.Windows.Forms.Label mvStepLabel;
        private System.Windows.Forms.Label tfUnitLabel;
        private System.Windows.Forms.Label mvStepUnitText;
        private System.Windows.Forms.NumericUpDown mvStepNud;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label gpLabel;
        private System.Windows.Forms.Label tdLabel;
        private System.Windows.Forms.Label tiLabel;
        private System.Windows.Forms.TextBox gpText;
        private System.Windows.Forms.TextBox tdText;
        private System.Windows.Forms.TextBox tiText;
        private System.Windows.Forms.Label tdUnitLabel;
        private System.Windows.Forms.Label tiUnitLabel;
        private System.Windows.Forms.Button writeButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox tuneMethodCombo;
        private System.Windows.Forms.CheckBox stoppingCriteriaCheck;
        private System.Windows.Forms.GroupBox autosetupParametersGroup;
        private System.Windows.Forms.GroupBox autosetupSettingsGroup;
        private System.Windows.Forms.TabControl parametersGroup;
        private System.Windows.Forms.TabPage pidParametersPage;
        private System.Windows.Forms.TabPage processParametersPage;
        private System.Windows.Forms.TextBox gsText;
        private System.Windows.Forms.Label gsLabel;
        private System.Windows.Forms.Label tdeLabel;
        private System.Windows.Forms.Label tcLabel;
        private System.Windows.Forms.TextBox tdeText;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tcText;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
