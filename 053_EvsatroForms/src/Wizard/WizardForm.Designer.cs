namespace Evsatro.Forms.Wizard
{
	public partial class WizardForm
	{
		private System.ComponentModel.IContainer components = null;
		private Evsatro.Forms.BaseForms.Wizard.WizardControl wizardControl;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private NonNextoTaskProgramsControl nonNextoTaskProgramsControl;
		private CommonTaskProgramsControl commonTaskProgramsControl;
		private ProfileConfigurationControl profileControl;
		private CpuNetsConfigurationControl cpuNetsControl;
		private NetworkExpansionConfigurationControl networkExpansionControl;
		private NewProjectControl newProjectControl;
		private IOConfigurationControl ioConfigurationControl;
		private FreeTaskProgramControl freeTaskProgramControl;
		private InterruptTaskProgramControl interruptTaskProgramControl;
		private FieldbusConfigurationControl fieldbusConfigurationControl;
		private FieldbusSlavesConfigurationControl com2SlavesConfigurationControl;
		private FieldbusSlavesConfigurationControl com3SlavesConfigurationControl;
		private FieldbusSlavesConfigurationControl lanASlavesConfigurationControl;
		private FieldbusSlavesConfigurationControl lanBSlavesConfigurationControl;
		private FieldbusSlavesConfigurationControl canBusSlavesConfigurationControl;

		/// <summary>
		///     Clean up any resources being used.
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardForm));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.wizardControl = new Evsatro.Forms.BaseForms.Wizard.WizardControl();
			this.newProjectControl = new NewProjectControl();
			this.fieldbusConfigurationControl = new FieldbusConfigurationControl();
			this.com2SlavesConfigurationControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.COM2Guid);
			this.com3SlavesConfigurationControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.COM3Guid);
			this.lanASlavesConfigurationControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.LANAGuid);
			this.lanBSlavesConfigurationControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.LANBGuid);
			this.canBusSlavesConfigurationControl = new FieldbusSlavesConfigurationControl(FieldbusSlavesGuids.CANBusGuid);
			this.ioConfigurationControl = new IOConfigurationControl();
			this.cpuNetsControl = new CpuNetsConfigurationControl();
			this.networkExpansionControl = new NetworkExpansionConfigurationControl();
			this.nonNextoTaskProgramsControl = new NonNextoTaskProgramsControl();
			this.profileControl = new ProfileConfigurationControl();
			this.commonTaskProgramsControl = new CommonTaskProgramsControl();
			this.interruptTaskProgramControl = new InterruptTaskProgramControl();
			this.freeTaskProgramControl = new FreeTaskProgramControl();
			System.Windows.Forms.PictureBox pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.wizardControl.PagesContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(pictureBox1, "pictureBox1");
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(pictureBox1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.wizardControl, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.label10, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.label11, 0, 2);
			this.tableLayoutPanel4.Controls.Add(this.label12, 0, 1);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// wizardControl
			// 
			resources.ApplyResources(this.wizardControl, "wizardControl");
			this.wizardControl.ForceLastPage = false;
			this.wizardControl.MinimumSize = new System.Drawing.Size(250, 30);
			this.wizardControl.Name = "wizardControl";
			// 
			// wizardControl.PagesContainer
			// 
			resources.ApplyResources(this.wizardControl.PagesContainer, "wizardControl.PagesContainer");
			this.wizardControl.PagesContainer.Controls.Add(this.newProjectControl);
			this.wizardControl.PagesContainer.Controls.Add(this.cpuNetsControl);
			this.wizardControl.PagesContainer.Controls.Add(this.networkExpansionControl);
			this.wizardControl.PagesContainer.Controls.Add(this.fieldbusConfigurationControl);
			this.wizardControl.PagesContainer.Controls.Add(this.com2SlavesConfigurationControl);
			this.wizardControl.PagesContainer.Controls.Add(this.com3SlavesConfigurationControl);
			this.wizardControl.PagesContainer.Controls.Add(this.lanASlavesConfigurationControl);
			this.wizardControl.PagesContainer.Controls.Add(this.lanBSlavesConfigurationControl);
			this.wizardControl.PagesContainer.Controls.Add(this.canBusSlavesConfigurationControl);
			this.wizardControl.PagesContainer.Controls.Add(this.ioConfigurationControl);
			this.wizardControl.PagesContainer.Controls.Add(this.nonNextoTaskProgramsControl);
			this.wizardControl.PagesContainer.Controls.Add(this.profileControl);
			this.wizardControl.PagesContainer.Controls.Add(this.commonTaskProgramsControl);
			this.wizardControl.PagesContainer.Controls.Add(this.interruptTaskProgramControl);
			this.wizardControl.PagesContainer.Controls.Add(this.freeTaskProgramControl);
			this.wizardControl.PagesContainer.Name = "PagesContainer";
			this.wizardControl.OnFinish += new System.EventHandler(this.WizardControl1_OnFinish);
			// 
			// newProjectControl
			// 
			resources.ApplyResources(this.newProjectControl, "newProjectControl");
			this.newProjectControl.Name = "newProjectControl";
			// 
			// fieldbusConfigurationControl
			// 
			resources.ApplyResources(this.fieldbusConfigurationControl, "fieldbusConfigurationControl");
			this.fieldbusConfigurationControl.Name = "fieldbusConfigurationControl";
			// 
			// com2SlavesConfigurationControl
			// 
			resources.ApplyResources(this.com2SlavesConfigurationControl, "com2SlavesConfigurationControl");
			this.com2SlavesConfigurationControl.Name = "com2SlavesConfigurationControl";
			// 
			// com3SlavesConfigurationControl
			// 
			resources.ApplyResources(this.com3SlavesConfigurationControl, "com3SlavesConfigurationControl");
			this.com3SlavesConfigurationControl.Name = "com3SlavesConfigurationControl";
			// 
			// lanASlavesConfigurationControl
			// 
			resources.ApplyResources(this.lanASlavesConfigurationControl, "lanASlavesConfigurationControl");
			this.lanASlavesConfigurationControl.Name = "lanASlavesConfigurationControl";
			// 
			// lanBSlavesConfigurationControl
			// 
			resources.ApplyResources(this.lanBSlavesConfigurationControl, "lanBSlavesConfigurationControl");
			this.lanBSlavesConfigurationControl.Name = "lanBSlavesConfigurationControl";
			// 
			// canBusSlavesConfigurationControl
			// 
			resources.ApplyResources(this.canBusSlavesConfigurationControl, "canBusSlavesConfigurationControl");
			this.canBusSlavesConfigurationControl.Name = "canBusSlavesConfigurationControl";
			// 
			// ioConfigurationControl
			// 
			resources.ApplyResources(this.ioConfigurationControl, "ioConfigurationControl");
			this.ioConfigurationControl.Name = "ioConfigurationControl";
			// 
			// CpuNetsConfigurationControl
			// 
			resources.ApplyResources(this.cpuNetsControl, "CpuNetsConfigurationControl");
			this.cpuNetsControl.Name = "CpuNetsConfigurationControl";
			// 
			// networkExpansionControl
			// 
			resources.ApplyResources(this.networkExpansionControl, "networkExpansionControl");
			this.networkExpansionControl.Name = "networkExpansionControl";
			// 
			// nonNextoTaskProgramsControl
			// 
			resources.ApplyResources(this.nonNextoTaskProgramsControl, "nonNextoTaskProgramsControl");
			this.nonNextoTaskProgramsControl.Name = "nonNextoTaskProgramsControl";
			// 
			// profileConfigurationControl
			// 
			resources.ApplyResources(this.profileControl, "profileConfigurationControl");
			this.profileControl.Name = "profileConfigurationControl";
			// 
			// commonTaskProgramsControl
			// 
			resources.ApplyResources(this.commonTaskProgramsControl, "commonTaskProgramsControl");
			this.commonTaskProgramsControl.Name = "commonTaskProgramsControl";
			// 
			// interruptTaskProgramControl1
			// 
			resources.ApplyResources(this.interruptTaskProgramControl, "interruptTaskProgramControl1");
			this.interruptTaskProgramControl.Name = "interruptTaskProgramControl1";
			// 
			// freeTaskProgramControl
			// 
			resources.ApplyResources(this.freeTaskProgramControl, "freeTaskProgramControl");
			this.freeTaskProgramControl.Name = "freeTaskProgramControl";
			// 
			// WizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WizardForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			this.wizardControl.PagesContainer.ResumeLayout(false);
			this.wizardControl.PagesContainer.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
