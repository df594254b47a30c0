namespace Evsatro.Forms.ModulePages.CPU
{
	public partial class CpuSoeConfigurationControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TableLayoutPanel mainLayout;
		private System.Windows.Forms.FlowLayoutPanel buttonLayout;
		private System.Windows.Forms.Button advancedButton;
		private System.Windows.Forms.GroupBox generalConfigurationBox;
		private System.Windows.Forms.TableLayoutPanel generalConfigurationLayout;
		private System.Windows.Forms.Label soeServiceLabel;
		private System.Windows.Forms.ComboBox soeServiceCombo;
		private System.Windows.Forms.Label ethernetInterfaceLabel;
		private System.Windows.Forms.Label keepAliveIntervalLabel;
		private Evsatro.Forms.Controls.NumericUpDownExtended keepAliveIntervalNud;
		private Evsatro.Forms.Controls.NumericUpDownExtended eventQueueSizeNud;
		private System.Windows.Forms.Label eventQueueSizeLabel;
		private System.Windows.Forms.GroupBox clientConfigurationBox;
		private System.Windows.Forms.GroupBox communicationPointsBox;
		private System.Windows.Forms.TableLayoutPanel communicationPointsLayout;
		private System.Windows.Forms.Label qStartAddressLabel;
		private Evsatro.Forms.Controls.NumericUpDownExtended qStartAddressNud;
		private System.Windows.Forms.Label sizeLabel;
		private Evsatro.Forms.Controls.NumericUpDownExtended sizeNud;
		private System.Windows.Forms.Label communicationAddressRangeLabel;
		private System.Windows.Forms.TableLayoutPanel clientConfigurationLayout;
		private System.Windows.Forms.Label numberClientsLabel;
		private Evsatro.Forms.Controls.NumericUpDownExtended numberClientsNud;
		private System.Windows.Forms.Label tcpPortFirstClientLabel;
		private Evsatro.Forms.Controls.NumericUpDownExtended tcpPortFirstClientNud;
		private System.Windows.Forms.Label tcpPortSecondClientLabel;
		private Evsatro.Forms.Controls.NumericUpDownExtended tcpPortSecondClientNud;
		private System.Windows.Forms.TableLayoutPanel groupsLayout;
		private System.Windows.Forms.ComboBox ethernetInterfaceCombo;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CpuSoeConfigurationControl));
			this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
			this.groupsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.generalConfigurationBox = new System.Windows.Forms.GroupBox();
			this.generalConfigurationLayout = new System.Windows.Forms.TableLayoutPanel();
			this.soeServiceLabel = new System.Windows.Forms.Label();
			this.soeServiceCombo = new System.Windows.Forms.ComboBox();
			this.ethernetInterfaceLabel = new System.Windows.Forms.Label();
			this.keepAliveIntervalLabel = new System.Windows.Forms.Label();
			this.keepAliveIntervalNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.eventQueueSizeNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.eventQueueSizeLabel = new System.Windows.Forms.Label();
			this.ethernetInterfaceCombo = new System.Windows.Forms.ComboBox();
			this.clientConfigurationBox = new System.Windows.Forms.GroupBox();
			this.clientConfigurationLayout = new System.Windows.Forms.TableLayoutPanel();
			this.numberClientsLabel = new System.Windows.Forms.Label();
			this.numberClientsNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.tcpPortFirstClientLabel = new System.Windows.Forms.Label();
			this.tcpPortFirstClientNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.tcpPortSecondClientLabel = new System.Windows.Forms.Label();
			this.tcpPortSecondClientNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.communicationPointsBox = new System.Windows.Forms.GroupBox();
			this.communicationPointsLayout = new System.Windows.Forms.TableLayoutPanel();
			this.qStartAddressLabel = new System.Windows.Forms.Label();
			this.qStartAddressNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.sizeLabel = new System.Windows.Forms.Label();
			this.sizeNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
			this.communicationAddressRangeLabel = new System.Windows.Forms.Label();
			this.buttonLayout = new System.Windows.Forms.FlowLayoutPanel();
			this.advancedButton = new System.Windows.Forms.Button();
			this.mainLayout.SuspendLayout();
			this.groupsLayout.SuspendLayout();
			this.generalConfigurationBox.SuspendLayout();
			this.generalConfigurationLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.keepAliveIntervalNud).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.eventQueueSizeNud).BeginInit();
			this.clientConfigurationBox.SuspendLayout();
			this.clientConfigurationLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.numberClientsNud).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.tcpPortFirstClientNud).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.tcpPortSecondClientNud).BeginInit();
			this.communicationPointsBox.SuspendLayout();
			this.communicationPointsLayout.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.qStartAddressNud).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.sizeNud).BeginInit();
			this.buttonLayout.SuspendLayout();
			this.SuspendLayout();

			// mainLayout
			resources.ApplyResources(this.mainLayout, "mainLayout");
			this.mainLayout.Controls.Add(this.groupsLayout, 0, 0);
			this.mainLayout.Controls.Add(this.buttonLayout, 0, 1);
			this.mainLayout.Name = "mainLayout";

			// groupsLayout
			resources.ApplyResources(this.groupsLayout, "groupsLayout");
			this.groupsLayout.Controls.Add(this.generalConfigurationBox, 0, 0);
			this.groupsLayout.Controls.Add(this.clientConfigurationBox, 0, 2);
			this.groupsLayout.Controls.Add(this.communicationPointsBox, 0, 1);
			this.groupsLayout.Name = "groupsLayout";

			// generalConfigurationBox
			resources.ApplyResources(this.generalConfigurationBox, "generalConfigurationBox");
			this.generalConfigurationBox.Controls.Add(this.generalConfigurationLayout);
			this.generalConfigurationBox.Name = "generalConfigurationBox";
			this.generalConfigurationBox.TabStop = false;

			// generalConfigurationLayout
			resources.ApplyResources(this.generalConfigurationLayout, "generalConfigurationLayout");
			this.generalConfigurationLayout.Controls.Add(this.soeServiceLabel, 0, 0);
			this.generalConfigurationLayout.Controls.Add(this.soeServiceCombo, 0, 1);
			this.generalConfigurationLayout.Controls.Add(this.ethernetInterfaceLabel, 0, 2);
			this.generalConfigurationLayout.Controls.Add(this.keepAliveIntervalLabel, 0, 4);
			this.generalConfigurationLayout.Controls.Add(this.keepAliveIntervalNud, 0, 5);
			this.generalConfigurationLayout.Controls.Add(this.eventQueueSizeNud, 0, 7);
			this.generalConfigurationLayout.Controls.Add(this.eventQueueSizeLabel, 0, 6);
			this.generalConfigurationLayout.Controls.Add(this.ethernetInterfaceCombo, 0, 3);
			this.generalConfigurationLayout.Name = "generalConfigurationLayout";

			// soeServiceLabel
			resources.ApplyResources(this.soeServiceLabel, "soeServiceLabel");
			this.soeServiceLabel.Name = "soeServiceLabel";

			// soeServiceCombo
			resources.ApplyResources(this.soeServiceCombo, "soeServiceCombo");
			this.soeServiceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.soeServiceCombo.FormattingEnabled = true;
			this.soeServiceCombo.Name = "soeServiceCombo";

			// ethernetInterfaceLabel
			resources.ApplyResources(this.ethernetInterfaceLabel, "ethernetInterfaceLabel");
			this.ethernetInterfaceLabel.Name = "ethernetInterfaceLabel";

			// keepAliveIntervalLabel
			resources.ApplyResources(this.keepAliveIntervalLabel, "keepAliveIntervalLabel");
			this.keepAliveIntervalLabel.Name = "keepAliveIntervalLabel";

			// keepAliveIntervalNud
			resources.ApplyResources(this.keepAliveIntervalNud, "keepAliveIntervalNud");
			this.keepAliveIntervalNud.Name = "keepAliveIntervalNud";

			// eventQueueSizeNud
			resources.ApplyResources(this.eventQueueSizeNud, "eventQueueSizeNud");
			this.eventQueueSizeNud.Name = "eventQueueSizeNud";

			// eventQueueSizeLabel
			resources.ApplyResources(this.eventQueueSizeLabel, "eventQueueSizeLabel");
			this.eventQueueSizeLabel.Name = "eventQueueSizeLabel";

			// ethernetInterfaceCombo
			resources.ApplyResources(this.ethernetInterfaceCombo, "ethernetInterfaceCombo");
			this.ethernetInterfaceCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ethernetInterfaceCombo.FormattingEnabled = true;
			this.ethernetInterfaceCombo.Name = "ethernetInterfaceCombo";
			this.ethernetInterfaceCombo.SelectedIndexChanged += new System.EventHandler(this.OnEthernetInterfaceComboSelectedIndexChanged);

			// clientConfigurationBox
			resources.ApplyResources(this.clientConfigurationBox, "clientConfigurationBox");
			this.clientConfigurationBox.Controls.Add(this.clientConfigurationLayout);
			this.clientConfigurationBox.Name = "clientConfigurationBox";
			this.clientConfigurationBox.TabStop = false;

			// clientConfigurationLayout
			resources.ApplyResources(this.clientConfigurationLayout, "clientConfigurationLayout");
			this.clientConfigurationLayout.Controls.Add(this.numberClientsLabel, 0, 0);
			this.clientConfigurationLayout.Controls.Add(this.numberClientsNud, 0, 1);
			this.clientConfigurationLayout.Controls.Add(this.tcpPortFirstClientLabel, 0, 2);
			this.clientConfigurationLayout.Controls.Add(this.tcpPortFirstClientNud, 0, 3);
			this.clientConfigurationLayout.Controls.Add(this.tcpPortSecondClientLabel, 0, 4);
			this.clientConfigurationLayout.Controls.Add(this.tcpPortSecondClientNud, 0, 5);
			this.clientConfigurationLayout.Name = "clientConfigurationLayout";

			// numberClientsLabel
			resources.ApplyResources(this.numberClientsLabel, "numberClientsLabel");
			this.numberClientsLabel.Name = "numberClientsLabel";

			// numberClientsNud
			resources.ApplyResources(this.numberClientsNud, "numberClientsNud");
			this.numberClientsNud.Name = "numberClientsNud";
			this.numberClientsNud.ValueChanged += new System.EventHandler(this.OnNumberClientsNudValueChanged);

			// tcpPortFirstClientLabel
			resources.ApplyResources(this.tcpPortFirstClientLabel, "tcpPortFirstClientLabel");
			this.tcpPortFirstClientLabel.Name = "tcpPortFirstClientLabel";

			// tcpPortFirstClientNud
			resources.ApplyResources(this.tcpPortFirstClientNud, "tcpPortFirstClientNud");
			this.tcpPortFirstClientNud.Name = "tcpPortFirstClientNud";

			// tcpPortSecondClientLabel
			resources.ApplyResources(this.tcpPortSecondClientLabel, "tcpPortSecondClientLabel");
			this.tcpPortSecondClientLabel.Name = "tcpPortSecondClientLabel";

			// tcpPortSecondClientNud
			resources.ApplyResources(this.tcpPortSecondClientNud, "tcpPortSecondClientNud");
			this.tcpPortSecondClientNud.Name = "tcpPortSecondClientNud";

			// communicationPointsBox
			resources.ApplyResources(this.communicationPointsBox, "communicationPointsBox");
			this.communicationPointsBox.Controls.Add(this.communicationPointsLayout);
			this.communicationPointsBox.Name = "communicationPointsBox";
			this.communicationPointsBox.TabStop = false;

			// communicationPointsLayout
			resources.ApplyResources(this.communicationPointsLayout, "communicationPointsLayout");
			this.communicationPointsLayout.Controls.Add(this.qStartAddressLabel, 0, 0);
			this.communicationPointsLayout.Controls.Add(this.qStartAddressNud, 0, 1);
			this.communicationPointsLayout.Controls.Add(this.sizeLabel, 0, 2);
			this.communicationPointsLayout.Controls.Add(this.sizeNud, 0, 3);
			this.communicationPointsLayout.Controls.Add(this.communicationAddressRangeLabel, 0, 4);
			this.communicationPointsLayout.Name = "communicationPointsLayout";

			// qStartAddressLabel
			resources.ApplyResources(this.qStartAddressLabel, "qStartAddressLabel");
			this.qStartAddressLabel.Name = "qStartAddressLabel";

			// qStartAddressNud
			resources.ApplyResources(this.qStartAddressNud, "qStartAddressNud");
			this.qStartAddressNud.Name = "qStartAddressNud";

			// sizeLabel
			resources.ApplyResources(this.sizeLabel, "sizeLabel");
			this.sizeLabel.Name = "sizeLabel";

			// sizeNud
			resources.ApplyResources(this.sizeNud, "sizeNud");
			this.sizeNud.Name = "sizeNud";

			// communicationAddressRangeLabel
			resources.ApplyResources(this.communicationAddressRangeLabel, "communicationAddressRangeLabel");
			this.communicationAddressRangeLabel.Name = "communicationAddressRangeLabel";

			// buttonLayout
			resources.ApplyResources(this.buttonLayout, "buttonLayout");
			this.buttonLayout.Controls.Add(this.advancedButton);
			this.buttonLayout.Name = "buttonLayout";

			// advancedButton
			resources.ApplyResources(this.advancedButton, "advancedButton");
			this.advancedButton.Name = "advancedButton";
			this.advancedButton.UseVisualStyleBackColor = true;
			this.advancedButton.Click += new System.EventHandler(this.OnAdvancedButtonClick);

			// CpuSoeConfigurationControl
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mainLayout);
			this.Name = "CpuSoeConfigurationControl";
			this.mainLayout.ResumeLayout(false);
			this.mainLayout.PerformLayout();
			this.groupsLayout.ResumeLayout(false);
			this.groupsLayout.PerformLayout();
			this.generalConfigurationBox.ResumeLayout(false);
			this.generalConfigurationBox.PerformLayout();
			this.generalConfigurationLayout.ResumeLayout(false);
			this.generalConfigurationLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.keepAliveIntervalNud).EndInit();
			((System.ComponentModel.ISupportInitialize)this.eventQueueSizeNud).EndInit();
			this.clientConfigurationBox.ResumeLayout(false);
			this.clientConfigurationBox.PerformLayout();
			this.clientConfigurationLayout.ResumeLayout(false);
			this.clientConfigurationLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.numberClientsNud).EndInit();
			((System.ComponentModel.ISupportInitialize)this.tcpPortFirstClientNud).EndInit();
			((System.ComponentModel.ISupportInitialize)this.tcpPortSecondClientNud).EndInit();
			this.communicationPointsBox.ResumeLayout(false);
			this.communicationPointsBox.PerformLayout();
			this.communicationPointsLayout.ResumeLayout(false);
			this.communicationPointsLayout.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.qStartAddressNud).EndInit();
			((System.ComponentModel.ISupportInitialize)this.sizeNud).EndInit();
			this.buttonLayout.ResumeLayout(false);
			this.buttonLayout.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
