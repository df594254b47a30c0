using System.Windows.Forms;

namespace Modbus.Server.ModulePages
{
  partial class ModbusServerAdvancedSettings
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusServerAdvancedSettings));
      this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
      this.buttonsLayout = new System.Windows.Forms.FlowLayoutPanel();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.advancedSettings = new System.Windows.Forms.GroupBox();
      this.advancedSettingsLayout = new System.Windows.Forms.TableLayoutPanel();
      this.taskCycleLabel = new System.Windows.Forms.Label();
      this.connectionTimeOutLabel = new System.Windows.Forms.Label();
      this.sendDelayLabel = new System.Windows.Forms.Label();
      this.minimumInterframeLabel = new System.Windows.Forms.Label();
      this.keepRunningOnCpuStop = new System.Windows.Forms.CheckBox();
      this.errorProvider = new System.Windows.Forms.ErrorProvider();
      this.taskCycleNud = new UtilityUI.Controls.NumericUpDownExtended();
      this.connectionTimeOutNud = new UtilityUI.Controls.NumericUpDownExtended();
      this.sendDelayNud = new UtilityUI.Controls.NumericUpDownExtended();
      this.minimumInterframeNud = new UtilityUI.Controls.NumericUpDownExtended();
      this.mainLayout.SuspendLayout();
      this.buttonsLayout.SuspendLayout();
      this.advancedSettings.SuspendLayout();
      this.advancedSettingsLayout.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.taskCycleNud)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.connectionTimeOutNud)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.sendDelayNud)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.minimumInterframeNud)).BeginInit();
      this.SuspendLayout();
      // 
      // mainLayout
      // 
      resources.ApplyResources(this.mainLayout, "mainLayout");
      this.mainLayout.Controls.Add(this.buttonsLayout, 0, 1);
      this.mainLayout.Controls.Add(this.advancedSettings, 0, 0);
      this.mainLayout.Name = "mainLayout";
      // 
      // buttonsLayout
      // 
      resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
      this.buttonsLayout.Controls.Add(this.cancelButton);
      this.buttonsLayout.Controls.Add(this.okButton);
      this.buttonsLayout.Name = "buttonsLayout";
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // advancedSettings
      // 
      resources.ApplyResources(this.advancedSettings, "advancedSettings");
      this.advancedSettings.Controls.Add(this.advancedSettingsLayout);
      this.advancedSettings.Name = "advancedSettings";
      this.advancedSettings.TabStop = false;
      // 
      // advancedSettingsLayout
      // 
      resources.ApplyResources(this.advancedSettingsLayout, "advancedSettingsLayout");
      this.advancedSettingsLayout.Controls.Add(this.taskCycleLabel, 0, 0);
      this.advancedSettingsLayout.Controls.Add(this.connectionTimeOutLabel, 0, 1);
      this.advancedSettingsLayout.Controls.Add(this.taskCycleNud, 1, 0);
      this.advancedSettingsLayout.Controls.Add(this.connectionTimeOutNud, 1, 1);
      this.advancedSettingsLayout.Controls.Add(this.sendDelayLabel, 0, 2);
      this.advancedSettingsLayout.Controls.Add(this.minimumInterframeLabel, 0, 3);
      this.advancedSettingsLayout.Controls.Add(this.sendDelayNud, 1, 2);
      this.advancedSettingsLayout.Controls.Add(this.minimumInterframeNud, 1, 3);
      this.advancedSettingsLayout.Controls.Add(this.keepRunningOnCpuStop, 0, 5);
      this.advancedSettingsLayout.Name = "advancedSettingsLayout";
      // 
      // taskCycleLabel
      // 
      resources.ApplyResources(this.taskCycleLabel, "taskCycleLabel");
      this.taskCycleLabel.Name = "taskCycleLabel";
      // 
      // connectionTimeOutLabel
      // 
      resources.ApplyResources(this.connectionTimeOutLabel, "connectionTimeOutLabel");
      this.connectionTimeOutLabel.Name = "connectionTimeOutLabel";
      // 
      // sendDelayLabel
      // 
      resources.ApplyResources(this.sendDelayLabel, "sendDelayLabel");
      this.sendDelayLabel.Name = "sendDelayLabel";
      // 
      // minimumInterframeLabel
      // 
      resources.ApplyResources(this.minimumInterframeLabel, "minimumInterframeLabel");
      this.minimumInterframeLabel.Name = "minimumInterframeLabel";
      // 
      // keepRunningOnCpuStop
      // 
      resources.ApplyResources(this.keepRunningOnCpuStop, "keepRunningOnCpuStop");
      this.advancedSettingsLayout.SetColumnSpan(this.keepRunningOnCpuStop, 2);
      this.keepRunningOnCpuStop.Name = "keepRunningOnCpuStop";
      this.keepRunningOnCpuStop.UseVisualStyleBackColor = true;
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // taskCycleNud
      // 
      resources.ApplyResources(this.taskCycleNud, "taskCycleNud");
      this.taskCycleNud.Name = "taskCycleNud";
      // 
      // connectionTimeOutNud
      // 
      resources.ApplyResources(this.connectionTimeOutNud, "connectionTimeOutNud");
      this.connectionTimeOutNud.Name = "connectionTimeOutNud";
      // 
      // sendDelayNud
      // 
      resources.ApplyResources(this.sendDelayNud, "sendDelayNud");
      this.sendDelayNud.Name = "sendDelayNud";
      // 
      // minimumInterframeNud
      // 
      resources.ApplyResources(this.minimumInterframeNud, "minimumInterframeNud");
      this.minimumInterframeNud.Name = "minimumInterframeNud";
      // 
      // ModbusServerAdvancedSettings
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.mainLayout);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ModbusServerAdvancedSettings";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.mainLayout.ResumeLayout(false);
      this.mainLayout.PerformLayout();
      this.buttonsLayout.ResumeLayout(false);
      this.buttonsLayout.PerformLayout();
      this.advancedSettings.ResumeLayout(false);
      this.advancedSettings.PerformLayout();
      this.advancedSettingsLayout.ResumeLayout(false);
      this.advancedSettingsLayout.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.taskCycleNud)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.connectionTimeOutNud)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.sendDelayNud)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.minimumInterframeNud)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel mainLayout;
    private System.Windows.Forms.FlowLayoutPanel buttonsLayout;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.GroupBox advancedSettings;
    private System.Windows.Forms.TableLayoutPanel advancedSettingsLayout;
    private System.Windows.Forms.Label taskCycleLabel;
    private System.Windows.Forms.Label connectionTimeOutLabel;
    private UtilityUI.Controls.NumericUpDownExtended taskCycleNud;
    private UtilityUI.Controls.NumericUpDownExtended connectionTimeOutNud;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private Label sendDelayLabel;
    private Label minimumInterframeLabel;
    private UtilityUI.Controls.NumericUpDownExtended sendDelayNud;
    private UtilityUI.Controls.NumericUpDownExtended minimumInterframeNud;
    private CheckBox keepRunningOnCpuStop;
  }
}
