namespace Modbus.Client.ModulePages
{
    public partial class ModbusClientDeviceAdvancedSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtons;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox advancedSettingsGroupBox;
        private System.Windows.Forms.TableLayoutPanel advancedSettingsLayout;
        private System.Windows.Forms.Label maximumSimultaneousRequestLabel;
        private System.Windows.Forms.Label communicationTimeoutLabel;
        private UtilityUI.Controls.NumericUpDownExtended maximumSimultaneousRequestNud;
        private UtilityUI.Controls.NumericUpDownExtended communicationTimeoutNud;
        private System.Windows.Forms.GroupBox connectionTimeoutGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label modeLabel;
        private System.Windows.Forms.Label inactiveTimeLabel;
        private System.Windows.Forms.ComboBox modeCombo;
        private UtilityUI.Controls.NumericUpDownExtended inactiveTimeNud;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusClientDeviceAdvancedSettings));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.advancedSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.advancedSettingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.maximumSimultaneousRequestLabel = new System.Windows.Forms.Label();
            this.communicationTimeoutLabel = new System.Windows.Forms.Label();
            this.maximumSimultaneousRequestNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.communicationTimeoutNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.connectionTimeoutGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.modeLabel = new System.Windows.Forms.Label();
            this.inactiveTimeLabel = new System.Windows.Forms.Label();
            this.modeCombo = new System.Windows.Forms.ComboBox();
            this.inactiveTimeNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.advancedSettingsGroupBox.SuspendLayout();
            this.advancedSettingsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maximumSimultaneousRequestNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.communicationTimeoutNud)).BeginInit();
            this.connectionTimeoutGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inactiveTimeNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.flowLayoutPanelButtons, 0, 2);
            this.mainLayout.Controls.Add(this.advancedSettingsGroupBox, 0, 0);
            this.mainLayout.Controls.Add(this.connectionTimeoutGroupBox, 0, 1);
            this.errorProvider.SetError(this.mainLayout, resources.GetString("mainLayout.Error"));
            this.errorProvider.SetIconAlignment(this.mainLayout, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("mainLayout.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.mainLayout, ((int)(resources.GetObject("mainLayout.IconPadding"))));
            this.mainLayout.Name = "mainLayout";
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.Controls.Add(this.cancelButton);
            this.flowLayoutPanelButtons.Controls.Add(this.okButton);
            this.errorProvider.SetError(this.flowLayoutPanelButtons, resources.GetString("flowLayoutPanelButtons.Error"));
            this.errorProvider.SetIconAlignment(this.flowLayoutPanelButtons, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flowLayoutPanelButtons.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flowLayoutPanelButtons, ((int)(resources.GetObject("flowLayoutPanelButtons.IconPadding"))));
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.errorProvider.SetError(this.cancelButton, resources.GetString("cancelButton.Error"));
            this.errorProvider.SetIconAlignment(this.cancelButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cancelButton.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.cancelButton, ((int)(resources.GetObject("cancelButton.IconPadding"))));
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.errorProvider.SetError(this.okButton, resources.GetString("okButton.Error"));
            this.errorProvider.SetIconAlignment(this.okButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("okButton.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.okButton, ((int)(resources.GetObject("okButton.IconPadding"))));
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // advancedSettingsGroupBox
            // 
            resources.ApplyResources(this.advancedSettingsGroupBox, "advancedSettingsGroupBox");
            this.advancedSettingsGroupBox.Controls.Add(this.advancedSettingsLayout);
            this.errorProvider.SetError(this.advancedSettingsGroupBox, resources.GetString("advancedSettingsGroupBox.Error"));
            this.errorProvider.SetIconAlignment(this.advancedSettingsGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("advancedSettingsGroupBox.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.advancedSettingsGroupBox, ((int)(resources.GetObject("advancedSettingsGroupBox.IconPadding"))));
            this.advancedSettingsGroupBox.Name = "advancedSettingsGroupBox";
            this.advancedSettingsGroupBox.TabStop = false;
            // 
            // advancedSettingsLayout
            // 
            resources.ApplyResources(this.advancedSettingsLayout, "advancedSettingsLayout");
            this.advancedSettingsLayout.Controls.Add(this.maximumSimultaneousRequestLabel, 0, 0);
            this.advancedSettingsLayout.Controls.Add(this.communicationTimeoutLabel, 0, 1);
            this.advancedSettingsLayout.Controls.Add(this.maximumSimultaneousRequestNud, 1, 0);
            this.advancedSettingsLayout.Controls.Add(this.communicationTimeoutNud, 1, 1);
            this.errorProvider.SetError(this.advancedSettingsLayout, resources.GetString("advancedSettingsLayout.Error"));
            this.errorProvider.SetIconAlignment(this.advancedSettingsLayout, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("advancedSettingsLayout.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.advancedSettingsLayout, ((int)(resources.GetObject("advancedSettingsLayout.IconPadding"))));
            this.advancedSettingsLayout.Name = "advancedSettingsLayout";
            // 
            // maximumSimultaneousRequestLabel
            // 
            resources.ApplyResources(this.maximumSimultaneousRequestLabel, "maximumSimultaneousRequestLabel");
            this.errorProvider.SetError(this.maximumSimultaneousRequestLabel, resources.GetString("maximumSimultaneousRequestLabel.Error"));
            this.errorProvider.SetIconAlignment(this.maximumSimultaneousRequestLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maximumSimultaneousRequestLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.maximumSimultaneousRequestLabel, ((int)(resources.GetObject("maximumSimultaneousRequestLabel.IconPadding"))));
            this.maximumSimultaneousRequestLabel.Name = "maximumSimultaneousRequestLabel";
            // 
            // communicationTimeoutLabel
            // 
            resources.ApplyResources(this.communicationTimeoutLabel, "communicationTimeoutLabel");
            this.errorProvider.SetError(this.communicationTimeoutLabel, resources.GetString("communicationTimeoutLabel.Error"));
            this.errorProvider.SetIconAlignment(this.communicationTimeoutLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("communicationTimeoutLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.communicationTimeoutLabel, ((int)(resources.GetObject("communicationTimeoutLabel.IconPadding"))));
            this.communicationTimeoutLabel.Name = "communicationTimeoutLabel";
            // 
            // maximumSimultaneousRequestNud
            // 
            resources.ApplyResources(this.maximumSimultaneousRequestNud, "maximumSimultaneousRequestNud");
            this.errorProvider.SetError(this.maximumSimultaneousRequestNud, resources.GetString("maximumSimultaneousRequestNud.Error"));
            this.errorProvider.SetIconAlignment(this.maximumSimultaneousRequestNud, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("maximumSimultaneousRequestNud.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.maximumSimultaneousRequestNud, ((int)(resources.GetObject("maximumSimultaneousRequestNud.IconPadding"))));
            this.maximumSimultaneousRequestNud.Name = "maximumSimultaneousRequestNud";
            // 
            // communicationTimeoutNud
            // 
            resources.ApplyResources(this.communicationTimeoutNud, "communicationTimeoutNud");
            this.errorProvider.SetError(this.communicationTimeoutNud, resources.GetString("communicationTimeoutNud.Error"));
            this.errorProvider.SetIconAlignment(this.communicationTimeoutNud, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("communicationTimeoutNud.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.communicationTimeoutNud, ((int)(resources.GetObject("communicationTimeoutNud.IconPadding"))));
            this.communicationTimeoutNud.Name = "communicationTimeoutNud";
            // 
            // connectionTimeoutGroupBox
            // 
            resources.ApplyResources(this.connectionTimeoutGroupBox, "connectionTimeoutGroupBox");
            this.connectionTimeoutGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.errorProvider.SetError(this.connectionTimeoutGroupBox, resources.GetString("connectionTimeoutGroupBox.Error"));
            this.errorProvider.SetIconAlignment(this.connectionTimeoutGroupBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("connectionTimeoutGroupBox.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.connectionTimeoutGroupBox, ((int)(resources.GetObject("connectionTimeoutGroupBox.IconPadding"))));
            this.connectionTimeoutGroupBox.Name = "connectionTimeoutGroupBox";
            this.connectionTimeoutGroupBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.modeLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.inactiveTimeLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.modeCombo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.inactiveTimeNud, 1, 1);
            this.errorProvider.SetError(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.Error"));
            this.errorProvider.SetIconAlignment(this.tableLayoutPanel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tableLayoutPanel1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tableLayoutPanel1, ((int)(resources.GetObject("tableLayoutPanel1.IconPadding"))));
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // modeLabel
            // 
            resources.ApplyResources(this.modeLabel, "modeLabel");
            this.errorProvider.SetError(this.modeLabel, resources.GetString("modeLabel.Error"));
            this.errorProvider.SetIconAlignment(this.modeLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("modeLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.modeLabel, ((int)(resources.GetObject("modeLabel.IconPadding"))));
            this.modeLabel.Name = "modeLabel";
            // 
            // inactiveTimeLabel
            // 
            resources.ApplyResources(this.inactiveTimeLabel, "inactiveTimeLabel");
            this.errorProvider.SetError(this.inactiveTimeLabel, resources.GetString("inactiveTimeLabel.Error"));
            this.errorProvider.SetIconAlignment(this.inactiveTimeLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("inactiveTimeLabel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.inactiveTimeLabel, ((int)(resources.GetObject("inactiveTimeLabel.IconPadding"))));
            this.inactiveTimeLabel.Name = "inactiveTimeLabel";
            // 
            // modeCombo
            // 
            resources.ApplyResources(this.modeCombo, "modeCombo");
            this.errorProvider.SetError(this.modeCombo, resources.GetString("modeCombo.Error"));
            this.modeCombo.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.modeCombo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("modeCombo.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.modeCombo, ((int)(resources.GetObject("modeCombo.IconPadding"))));
            this.modeCombo.Name = "modeCombo";
            this.modeCombo.SelectedValueChanged += new System.EventHandler(this.OnConnectionCloseModeComboSelectedValueChanged);
            // 
            // inactiveTimeNud
            // 
            resources.ApplyResources(this.inactiveTimeNud, "inactiveTimeNud");
            this.errorProvider.SetError(this.inactiveTimeNud, resources.GetString("inactiveTimeNud.Error"));
            this.errorProvider.SetIconAlignment(this.inactiveTimeNud, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("inactiveTimeNud.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.inactiveTimeNud, ((int)(resources.GetObject("inactiveTimeNud.IconPadding"))));
            this.inactiveTimeNud.Name = "inactiveTimeNud";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // ModbusClientDeviceAdvancedSettings
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.mainLayout);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModbusClientDeviceAdvancedSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.advancedSettingsGroupBox.ResumeLayout(false);
            this.advancedSettingsGroupBox.PerformLayout();
            this.advancedSettingsLayout.ResumeLayout(false);
            this.advancedSettingsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maximumSimultaneousRequestNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.communicationTimeoutNud)).EndInit();
            this.connectionTimeoutGroupBox.ResumeLayout(false);
            this.connectionTimeoutGroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.inactiveTimeNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
