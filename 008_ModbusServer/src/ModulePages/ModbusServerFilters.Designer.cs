using System.Windows.Forms;

namespace Modbus.Server.ModulePages
{
  partial class ModbusServerFilters
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusServerFilters));
      this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.filtersGb = new System.Windows.Forms.GroupBox();
      this.filtersLayout = new System.Windows.Forms.TableLayoutPanel();
      this.writeFilterIPLabel = new System.Windows.Forms.Label();
      this.writeFilterMaskLabel = new System.Windows.Forms.Label();
      this.readFilterIPLabel = new System.Windows.Forms.Label();
      this.readFilterMaskLabel = new System.Windows.Forms.Label();
      this.writeFilterIPControl = new iptb.IPTextBox();
      this.writeFilterMaskControl = new iptb.IPTextBox();
      this.readFilterIPControl = new iptb.IPTextBox();
      this.readFilterMaskControl = new iptb.IPTextBox();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.mainLayout.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.filtersGb.SuspendLayout();
      this.filtersLayout.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // mainLayout
      // 
      resources.ApplyResources(this.mainLayout, "mainLayout");
      this.mainLayout.Controls.Add(this.flowLayoutPanel1, 0, 1);
      this.mainLayout.Controls.Add(this.filtersGb, 0, 0);
      this.mainLayout.Name = "mainLayout";
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Controls.Add(this.cancelButton);
      this.flowLayoutPanel1.Controls.Add(this.okButton);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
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
      // filtersGb
      // 
      resources.ApplyResources(this.filtersGb, "filtersGb");
      this.filtersGb.Controls.Add(this.filtersLayout);
      this.filtersGb.Name = "filtersGb";
      this.filtersGb.TabStop = false;
      // 
      // filtersLayout
      // 
      resources.ApplyResources(this.filtersLayout, "filtersLayout");
      this.filtersLayout.Controls.Add(this.writeFilterIPLabel, 0, 0);
      this.filtersLayout.Controls.Add(this.writeFilterMaskLabel, 0, 1);
      this.filtersLayout.Controls.Add(this.readFilterIPLabel, 0, 2);
      this.filtersLayout.Controls.Add(this.readFilterMaskLabel, 0, 3);
      this.filtersLayout.Controls.Add(this.writeFilterIPControl, 1, 0);
      this.filtersLayout.Controls.Add(this.writeFilterMaskControl, 1, 1);
      this.filtersLayout.Controls.Add(this.readFilterIPControl, 1, 2);
      this.filtersLayout.Controls.Add(this.readFilterMaskControl, 1, 3);
      this.filtersLayout.Name = "filtersLayout";
      // 
      // writeFilterIPLabel
      // 
      resources.ApplyResources(this.writeFilterIPLabel, "writeFilterIPLabel");
      this.writeFilterIPLabel.Name = "writeFilterIPLabel";
      // 
      // writeFilterMaskLabel
      // 
      resources.ApplyResources(this.writeFilterMaskLabel, "writeFilterMaskLabel");
      this.writeFilterMaskLabel.Name = "writeFilterMaskLabel";
      // 
      // readFilterIPLabel
      // 
      resources.ApplyResources(this.readFilterIPLabel, "readFilterIPLabel");
      this.readFilterIPLabel.Name = "readFilterIPLabel";
      // 
      // readFilterMaskLabel
      // 
      resources.ApplyResources(this.readFilterMaskLabel, "readFilterMaskLabel");
      this.readFilterMaskLabel.Name = "readFilterMaskLabel";
      // 
      // writeFilterIPControl
      // 
      resources.ApplyResources(this.writeFilterIPControl, "writeFilterIPControl");
      this.writeFilterIPControl.IpByteArray = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
      this.writeFilterIPControl.Name = "writeFilterIPControl";
      this.writeFilterIPControl.ToolTipText = "";
      // 
      // writeFilterMaskControl
      // 
      resources.ApplyResources(this.writeFilterMaskControl, "writeFilterMaskControl");
      this.writeFilterMaskControl.IpByteArray = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
      this.writeFilterMaskControl.Name = "writeFilterMaskControl";
      this.writeFilterMaskControl.ToolTipText = "";
      // 
      // readFilterIPControl
      // 
      resources.ApplyResources(this.readFilterIPControl, "readFilterIPControl");
      this.readFilterIPControl.IpByteArray = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
      this.readFilterIPControl.Name = "readFilterIPControl";
      this.readFilterIPControl.ToolTipText = "";
      // 
      // readFilterMaskControl
      // 
      resources.ApplyResources(this.readFilterMaskControl, "readFilterMaskControl");
      this.readFilterMaskControl.IpByteArray = new byte[] {
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0)),
        ((byte)(0))};
      this.readFilterMaskControl.Name = "readFilterMaskControl";
      this.readFilterMaskControl.ToolTipText = "";
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // ModbusServerFilters
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.mainLayout);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Name = "ModbusServerFilters";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.mainLayout.ResumeLayout(false);
      this.mainLayout.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.filtersGb.ResumeLayout(false);
      this.filtersGb.PerformLayout();
      this.filtersLayout.ResumeLayout(false);
      this.filtersLayout.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel mainLayout;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.GroupBox filtersGb;
    private System.Windows.Forms.TableLayoutPanel filtersLayout;
    private System.Windows.Forms.Label writeFilterIPLabel;
    private System.Windows.Forms.Label writeFilterMaskLabel;
    private System.Windows.Forms.Label readFilterIPLabel;
    private System.Windows.Forms.Label readFilterMaskLabel;
    private iptb.IPTextBox writeFilterIPControl;
    private iptb.IPTextBox writeFilterMaskControl;
    private iptb.IPTextBox readFilterIPControl;
    private iptb.IPTextBox readFilterMaskControl;
    private System.Windows.Forms.ErrorProvider errorProvider;

  }
}
