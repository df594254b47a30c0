namespace Evsatro.Forms.Wizard
{
    partial class NewProjectControl
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>Required method for Designer support.</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.plcSubCategoryLabel = new System.Windows.Forms.Label();
            this.plcSubCategoryCombo = new System.Windows.Forms.ComboBox();
            this.plcCategoryLabel = new System.Windows.Forms.Label();
            this.plcCategoryCombo = new System.Windows.Forms.ComboBox();
            this.comProtocolLabel = new System.Windows.Forms.Label();
            this.comProtocolCombo = new System.Windows.Forms.ComboBox();
            this.halfClusterRedundancyLabel = new System.Windows.Forms.Label();
            this.halfClusterRedundancyCombo = new System.Windows.Forms.ComboBox();
            this.lblInfoNewProject = new System.Windows.Forms.Label();
            this.rackModelLabel = new System.Windows.Forms.Label();
            this.powerSupplyModelLabel = new System.Windows.Forms.Label();
            this.plcCombo = new System.Windows.Forms.ComboBox();
            this.rackCombo = new System.Windows.Forms.ComboBox();
            this.powerSupplyCombo = new System.Windows.Forms.ComboBox();
            this.cpuRedundancyConfigurationLabel = new System.Windows.Forms.Label();
            this.powerSupplyRedundancyConfigurationLabel = new System.Windows.Forms.Label();
            this.powerSupplyRedundancyConfigurationCombo = new System.Windows.Forms.ComboBox();
            this.cpuRedundancyConfigurationCombo = new System.Windows.Forms.ComboBox();
            this.opcRedundancyEnableLabel = new System.Windows.Forms.Label();
            this.opcRedundancyEnableCombo = new System.Windows.Forms.ComboBox();
            this.modeRedundancyHalfClusterLabel = new System.Windows.Forms.Label();
            this.modeRedundancyHalfClusterCombo = new System.Windows.Forms.ComboBox();
            this.busExpansionRedundancyEnableCombo = new System.Windows.Forms.ComboBox();
            this.busExpansionRedundancyEnableLabel = new System.Windows.Forms.Label();
            this.plcLabel = new System.Windows.Forms.Label();
            this.RuntimeVersionLbl = new System.Windows.Forms.Label();
            this.optionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.createPlcCheckbox = new System.Windows.Forms.CheckBox();
            this.createDirectoryCheckBox = new System.Windows.Forms.CheckBox();
            this.RtsVersionCb = new System.Windows.Forms.ComboBox();
            this.mainLayout.SuspendLayout();
            this.optionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.plcSubCategoryLabel, 0, 4);
            this.mainLayout.Controls.Add(this.plcSubCategoryCombo, 0, 5);
            this.mainLayout.Controls.Add(this.plcCategoryLabel, 0, 2);
            this.mainLayout.Controls.Add(this.plcCategoryCombo, 0, 3);
            this.mainLayout.Controls.Add(this.comProtocolLabel, 0, 20);
            this.mainLayout.Controls.Add(this.comProtocolCombo, 0, 21);
            this.mainLayout.Controls.Add(this.halfClusterRedundancyLabel, 0, 16);
            this.mainLayout.Controls.Add(this.halfClusterRedundancyCombo, 0, 17);
            this.mainLayout.Controls.Add(this.lblInfoNewProject, 0, 0);
            this.mainLayout.Controls.Add(this.rackModelLabel, 0, 8);
            this.mainLayout.Controls.Add(this.powerSupplyModelLabel, 0, 10);
            this.mainLayout.Controls.Add(this.plcCombo, 0, 7);
            this.mainLayout.Controls.Add(this.rackCombo, 0, 9);
            this.mainLayout.Controls.Add(this.powerSupplyCombo, 0, 11);
            this.mainLayout.Controls.Add(this.cpuRedundancyConfigurationLabel, 0, 12);
            this.mainLayout.Controls.Add(this.powerSupplyRedundancyConfigurationLabel, 0, 14);
            this.mainLayout.Controls.Add(this.powerSupplyRedundancyConfigurationCombo, 0, 15);
            this.mainLayout.Controls.Add(this.cpuRedundancyConfigurationCombo, 0, 13);
            this.mainLayout.Controls.Add(this.opcRedundancyEnableLabel, 0, 22);
            this.mainLayout.Controls.Add(this.opcRedundancyEnableCombo, 0, 23);
            this.mainLayout.Controls.Add(this.modeRedundancyHalfClusterLabel, 0, 18);
            this.mainLayout.Controls.Add(this.modeRedundancyHalfClusterCombo, 0, 19);
            this.mainLayout.Controls.Add(this.busExpansionRedundancyEnableCombo, 0, 25);
            this.mainLayout.Controls.Add(this.busExpansionRedundancyEnableLabel, 0, 24);
            this.mainLayout.Controls.Add(this.plcLabel, 0, 6);
            this.mainLayout.Controls.Add(this.RuntimeVersionLbl, 0, 27);
            this.mainLayout.Controls.Add(this.optionsPanel, 0, 29);
            this.mainLayout.Controls.Add(this.RtsVersionCb, 0, 28);
            this.mainLayout.Name = "mainLayout";
            // 
            // plcSubCategoryLabel
            // 
            resources.ApplyResources(this.plcSubCategoryLabel, "plcSubCategoryLabel");
            this.plcSubCategoryLabel.Name = "plcSubCategoryLabel";
            // 
            // plcSubCategoryCombo
            // 
            resources.ApplyResources(this.plcSubCategoryCombo, "plcSubCategoryCombo");
            this.plcSubCategoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plcSubCategoryCombo.FormattingEnabled = true;
            this.plcSubCategoryCombo.Items.AddRange(new object[] { resources.GetString("plcSubCategoryCombo.Items") });
            this.plcSubCategoryCombo.Name = "plcSubCategoryCombo";
            this.plcSubCategoryCombo.SelectedIndexChanged += new System.EventHandler(this.OnPlcSubCategorySelectedChanged);
            // 
            // plcCategoryLabel
            // 
            resources.ApplyResources(this.plcCategoryLabel, "plcCategoryLabel");
            this.plcCategoryLabel.Name = "plcCategoryLabel";
            // 
            // plcCategoryCombo
            // 
            resources.ApplyResources(this.plcCategoryCombo, "plcCategoryCombo");
            this.plcCategoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plcCategoryCombo.FormattingEnabled = true;
            this.plcCategoryCombo.Items.AddRange(new object[] { resources.GetString("plcCategoryCombo.Items") });
            this.plcCategoryCombo.Name = "plcCategoryCombo";
            this.plcCategoryCombo.SelectedIndexChanged += new System.EventHandler(this.OnPlcCategorySelectedChanged);
            // 
            // comProtocolLabel
            // 
            resources.ApplyResources(this.comProtocolLabel, "comProtocolLabel");
            this.comProtocolLabel.Name = "comProtocolLabel";
            // 
            // comProtocolCombo
            // 
            resources.ApplyResources(this.comProtocolCombo, "comProtocolCombo");
            this.comProtocolCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comProtocolCombo.FormattingEnabled = true;
            this.comProtocolCombo.Name = "comProtocolCombo";
            this.comProtocolCombo.SelectedIndexChanged += new System.EventHandler(this.OnCommunicationProtocolChanged);
            // 
            // halfClusterRedundancyLabel
            // 
            resources.ApplyResources(this.halfClusterRedundancyLabel, "redundancyConfigLabel");
            this.halfClusterRedundancyLabel.Name = "redundancyConfigLabel";
            // 
            // halfClusterRedundancyCombo
            // 
            resources.ApplyResources(this.halfClusterRedundancyCombo, "redundancyConfigCombo");
            this.halfClusterRedundancyCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.halfClusterRedundancyCombo.FormattingEnabled = true;
            this.halfClusterRedundancyCombo.Name = "redundancyConfigCombo";
            this.halfClusterRedundancyCombo.SelectedIndexChanged += new System.EventHandler(this.OnRedundancyChanged);
            // 
            // lblInfoNewProject
            // 
            resources.ApplyResources(this.lblInfoNewProject, "lblInfoNewProject");
            this.lblInfoNewProject.Name = "lblInfoNewProject";
            // 
            // rackModelLabel
            // 
            resources.ApplyResources(this.rackModelLabel, "rackModelLabel");
            this.rackModelLabel.Name = "rackModelLabel";
            // 
            // powerSupplyModelLabel
            // 
            resources.ApplyResources(this.powerSupplyModelLabel, "powerSupplyModelLabel");
            this.powerSupplyModelLabel.Name = "powerSupplyModelLabel";
            // 
            // plcCombo
            // 
            resources.ApplyResources(this.plcCombo, "plcCombo");
            this.plcCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plcCombo.FormattingEnabled = true;
            this.plcCombo.Items.AddRange(new object[] { resources.GetString("plcCombo.Items") });
            this.plcCombo.Name = "plcCombo";
            this.plcCombo.SelectedIndexChanged += new System.EventHandler(this.OnPlcSelectedChanged);
            // 
            // rackCombo
            // 
            resources.ApplyResources(this.rackCombo, "rackCombo");
            this.rackCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rackCombo.FormattingEnabled = true;
            this.rackCombo.Name = "rackCombo";
            this.rackCombo.SelectedIndexChanged += new System.EventHandler(this.OnRackChanged);
            // 
            // powerSupplyCombo
            // 
            resources.ApplyResources(this.powerSupplyCombo, "powerSupplyCombo");
            this.powerSupplyCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.powerSupplyCombo.FormattingEnabled = true;
            this.powerSupplyCombo.Name = "powerSupplyCombo";
            this.powerSupplyCombo.SelectedIndexChanged += new System.EventHandler(this.OnPowerSupplySelectedChanged);
            // 
            // cpuRedundancyConfigurationLabel
            // 
            resources.ApplyResources(this.cpuRedundancyConfigurationLabel, "cpuRedundancyConfigurationLabel");
            this.cpuRedundancyConfigurationLabel.Name = "cpuRedundancyConfigurationLabel";
            // 
            // powerSupplyRedundancyConfigurationLabel
            // 
            resources.ApplyResources(this.powerSupplyRedundancyConfigurationLabel, "powerSupplyRedundancyConfigurationLabel");
            this.powerSupplyRedundancyConfigurationLabel.Name = "powerSupplyRedundancyConfigurationLabel";
            // 
            // powerSupplyRedundancyConfigurationCombo
            // 
            resources.ApplyResources(this.powerSupplyRedundancyConfigurationCombo, "powerSupplyRedundancyConfigurationCombo");
            this.powerSupplyRedundancyConfigurationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.powerSupplyRedundancyConfigurationCombo.FormattingEnabled = true;
            this.powerSupplyRedundancyConfigurationCombo.Name = "powerSupplyRedundancyConfigurationCombo";
            this.powerSupplyRedundancyConfigurationCombo.SelectedIndexChanged += new System.EventHandler(this.OnPowerSupplyRedundancyChanged);
            // 
            // cpuRedundancyConfigurationCombo
            // 
            resources.ApplyResources(this.cpuRedundancyConfigurationCombo, "cpuRedundancyConfigurationCombo");
            this.cpuRedundancyConfigurationCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cpuRedundancyConfigurationCombo.FormattingEnabled = true;
            this.cpuRedundancyConfigurationCombo.Name = "cpuRedundancyConfigurationCombo";
            this.cpuRedundancyConfigurationCombo.SelectedIndexChanged += new System.EventHandler(this.OnCpuRedundancyChanged);
            // 
            // opcRedundancyEnableLabel
            // 
            resources.ApplyResources(this.opcRedundancyEnableLabel, "opcRedundancyEnableLabel");
            this.opcRedundancyEnableLabel.Name = "opcRedundancyEnableLabel";
            // 
            // opcRedundancyEnableCombo
            // 
            resources.ApplyResources(this.opcRedundancyEnableCombo, "opcRedundancyEnableCombo");
            this.opcRedundancyEnableCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.opcRedundancyEnableCombo.DropDownWidth = 608;
            this.opcRedundancyEnableCombo.FormattingEnabled = true;
            this.opcRedundancyEnableCombo.Name = "opcRedundancyEnableCombo";
            this.opcRedundancyEnableCombo.SelectedIndexChanged += new System.EventHandler(this.OnOpcRedundancyEnableChanged);
            // 
            // modeRedundancyHalfClusterLabel
            // 
            resources.ApplyResources(this.modeRedundancyHalfClusterLabel, "modeRedundancyHalfClusterLabel");
            this.modeRedundancyHalfClusterLabel.Name = "modeRedundancyHalfClusterLabel";
            // 
            // modeRedundancyHalfClusterCombo
            // 
            resources.ApplyResources(this.modeRedundancyHalfClusterCombo, "modeRedundancyHalfClusterCombo");
            this.modeRedundancyHalfClusterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modeRedundancyHalfClusterCombo.FormattingEnabled = true;
            this.modeRedundancyHalfClusterCombo.Name = "modeRedundancyHalfClusterCombo";
            this.modeRedundancyHalfClusterCombo.SelectedIndexChanged += new System.EventHandler(this.OnRedundancyModeChanged);
            // 
            // busExpansionRedundancyEnableCombo
            // 
            resources.ApplyResources(this.busExpansionRedundancyEnableCombo, "busExpansionRedundancyEnableCombo");
            this.busExpansionRedundancyEnableCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.busExpansionRedundancyEnableCombo.DropDownWidth = 608;
            this.busExpansionRedundancyEnableCombo.FormattingEnabled = true;
            this.busExpansionRedundancyEnableCombo.Name = "busExpansionRedundancyEnableCombo";
            this.busExpansionRedundancyEnableCombo.SelectedIndexChanged += new System.EventHandler(this.OnBusExpensionRedundancyEnableChanged);
            // 
            // busExpansionRedundancyEnableLabel
            // 
            resources.ApplyResources(this.busExpansionRedundancyEnableLabel, "busExpansionRedundancyEnableLabel");
            this.busExpansionRedundancyEnableLabel.Name = "busExpansionRedundancyEnableLabel";
            // 
            // plcLabel
            // 
            resources.ApplyResources(this.plcLabel, "plcLabel");
            this.plcLabel.Name = "plcLabel";
            // 
            // RuntimeVersionLbl
            // 
            resources.ApplyResources(this.RuntimeVersionLbl, "RuntimeVersionLbl");
            this.RuntimeVersionLbl.Name = "RuntimeVersionLbl";
            // 
            // optionsPanel
            // 
            resources.ApplyResources(this.optionsPanel, "optionsPanel");
            this.optionsPanel.Controls.Add(this.createPlcCheckbox);
            this.optionsPanel.Controls.Add(this.createDirectoryCheckBox);
            this.optionsPanel.Name = "optionsPanel";
            // 
            // createPlcCheckbox
            // 
            resources.ApplyResources(this.createPlcCheckbox, "createPlcCheckbox");
            this.createPlcCheckbox.Name = "createPlcCheckbox";
            this.createPlcCheckbox.UseVisualStyleBackColor = true;
            this.createPlcCheckbox.CheckedChanged += new System.EventHandler(this.OnCreatePlcCheckedChanged);
            // 
            // createDirectoryCheckBox
            // 
            resources.ApplyResources(this.createDirectoryCheckBox, "createDirectoryCheckBox");
            this.createDirectoryCheckBox.Name = "createDirectoryCheckBox";
            this.createDirectoryCheckBox.UseVisualStyleBackColor = true;
            // 
            // RtsVersionCb
            // 
            resources.ApplyResources(this.RtsVersionCb, "RtsVersionCb");
            this.RtsVersionCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RtsVersionCb.FormattingEnabled = true;
            this.RtsVersionCb.Name = "RtsVersionCb";
            this.RtsVersionCb.SelectedIndexChanged += new System.EventHandler(this.RtsVersionSelectedChanged);
            // 
            // NewProjectControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "NewProjectControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.Label lblInfoNewProject;
        private System.Windows.Forms.Label plcLabel;
        private System.Windows.Forms.Label rackModelLabel;
        private System.Windows.Forms.Label powerSupplyModelLabel;
        private System.Windows.Forms.Label opcRedundancyEnableLabel;
        private System.Windows.Forms.ComboBox plcCombo;
        private System.Windows.Forms.ComboBox rackCombo;
        private System.Windows.Forms.ComboBox powerSupplyCombo;
        private System.Windows.Forms.Label halfClusterRedundancyLabel;
        private System.Windows.Forms.ComboBox halfClusterRedundancyCombo;
        private System.Windows.Forms.Label cpuRedundancyConfigurationLabel;
        private System.Windows.Forms.Label powerSupplyRedundancyConfigurationLabel;
        private System.Windows.Forms.ComboBox powerSupplyRedundancyConfigurationCombo;
        private System.Windows.Forms.ComboBox cpuRedundancyConfigurationCombo;
        private System.Windows.Forms.Label comProtocolLabel;
        private System.Windows.Forms.ComboBox opcRedundancyEnableCombo;
        private System.Windows.Forms.ComboBox comProtocolCombo;
        private System.Windows.Forms.Label modeRedundancyHalfClusterLabel;
        private System.Windows.Forms.ComboBox modeRedundancyHalfClusterCombo;
        private System.Windows.Forms.ComboBox busExpansionRedundancyEnableCombo;
        private System.Windows.Forms.Label busExpansionRedundancyEnableLabel;
        private System.Windows.Forms.Label plcCategoryLabel;
        private System.Windows.Forms.ComboBox plcCategoryCombo;
        private System.Windows.Forms.Label plcSubCategoryLabel;
        private System.Windows.Forms.ComboBox plcSubCategoryCombo;
        private System.Windows.Forms.Label RuntimeVersionLbl;
        private System.Windows.Forms.ComboBox RtsVersionCb;
        private System.Windows.Forms.FlowLayoutPanel optionsPanel;
        private System.Windows.Forms.CheckBox createPlcCheckbox;
        private System.Windows.Forms.CheckBox createDirectoryCheckBox;
    }
}
