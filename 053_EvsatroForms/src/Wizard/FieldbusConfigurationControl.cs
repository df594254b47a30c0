/*
 * Presents one drop-down per PLC port (COM 2, COM 3, LAN A, LAN B, CAN) listing the fieldbus
 * masters that port can host, and reports the chosen device lists back to the wizard.
 * UpdateControlsState looks up the candidate device identifications for the model's PLC and stores
 * them in fields. FillComboBox then rebuilds each drop-down from those fields, asking the device
 * constraints service whether the PLC allows each device on that port. The port properties read
 * the current selections, and AddFieldbusMasters packs them into one WizardFieldbusDevices entry.
 * A drop-down with nothing but the None entry is hidden together with its label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using CodeBase.Customization;
using CodeObject;
using DeviceService;
using Evsatro.Devices;
using Evsatro.Devices.Wizard;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Controls;
using Evsatro.Resources;
using static Evsatro.Forms.AP;

namespace Evsatro.Forms.Wizard
{
	public class FieldbusConfigurationControl : UserControl, IWizardPage, IWizardPageRequiresModel, IFieldbusMastersConfig
	{
		/// <summary>
		/// Candidate devices for the current PLC, all set together by UpdateControlsState and read
		/// by FillComboBox; any of them may be null when the lookup finds nothing, and the options
		/// needing it are then left out.
		/// </summary>
		IDeviceIdentification modbusCOM;
		IDeviceIdentification modbusPort;
		IDeviceIdentification etherCATMaster;
		IDeviceIdentification ethercatMasterMotion;
		IDeviceIdentification ethernet;
		IDeviceIdentification modbusTCPMaster;
		IDeviceIdentification modbusTCPSlave;
		IDeviceIdentification canBus;
		IDeviceIdentification canOpen;
		IDeviceIdentification canOpenSoftmotion;
		IDeviceIdentification j1939;

		bool _isHiddenPage = false;

		/// <summary>
		/// PLC identification the drop-downs were last built for; it starts null, so the first call
		/// with a set PLC identification builds them.
		/// </summary>
		IDeviceIdentification oldPlcDeviceIdentification = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private TableLayoutPanel tableLayoutPanel1;
		private Label lblInfoFieldbusConfig;
		private Label com2Label;
		private ComboBox com2Combo;
		private ComboBox lanBCombo;
		private Label lanBLabel;
		private ComboBox lanACombo;
		private Label lanALabel;
		private ComboBox com3Combo;
		private Label com3Label;

		private ComboBox canBusCombo;
		private Label canBusLabel;

		public FieldbusConfigurationControl()
		{
			InitializeComponent();

			// Don't execute the rest in a Designer session
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				return;
			}

			lblInfoFieldbusConfig.Text = Strings.WizardForm_FieldbusMasterInfo;

			// Replaces the designer's placeholder item with a single None entry and selects it, so
			// each port property returns a None fieldbus before UpdateControlsState has run.
			void InitCombo(ComboBox comboBox)
			{
				comboBox.Items.Clear();
				comboBox.Items.Add(new WizardFieldbus(FieldbusType.None, new List<NewDeviceData>()));
				comboBox.SelectedIndex = 0;
			}

			InitCombo(com2Combo);
			InitCombo(com3Combo);
			InitCombo(lanACombo);
			InitCombo(lanBCombo);

			InitCombo(canBusCombo);
		}

		/// <summary>
		/// A new Guid is built on each read, but from a fixed string, so every read yields equal
		/// values.
		/// </summary>
		public static Guid WizardPageId => new Guid("{F182E04A-662E-4840-A760-0E34D1B87AC9}");

		public bool IsHiddenPage
		{
			get { return _isHiddenPage; }
			set { _isHiddenPage = value; }
		}

		public bool HasError => false;

		/// <summary>
		/// The page counts as empty when the model's PLC passes either of these two device checks;
		/// the null-conditional passes null when no model is set.
		/// </summary>
		public bool IsPageEmpty => AP.NextoSystem.Looks.Target.IsDevice(WizardModel?.PlcIdentification) ||
		 CodeBus.CODESYSControl.CodesysControlWinV3x64.DeviceLook.IsDevice(WizardModel?.PlcIdentification);

		public IWizardModel WizardModel { get; set; }

		/// <summary>
		/// Each port property returns its drop-down's selected entry through GetFieldbus, which
		/// never returns null.
		/// </summary>
		public WizardFieldbus COM2
		{
			get { return GetFieldbus(com2Combo); }
		}

		public WizardFieldbus COM3
		{
			get { return GetFieldbus(com3Combo); }
		}

		public WizardFieldbus LANA
		{
			get { return GetFieldbus(lanACombo); }
		}

		public WizardFieldbus LANB
		{
			get { return GetFieldbus(lanBCombo); }
		}

		public WizardFieldbus CANBus
		{
			get { return GetFieldbus(canBusCombo); }
		}

		/// <summary>
		/// Does nothing without a model, and rebuilds only when the PLC identification differs by
		/// reference from the last one, so the user's selections survive repeated calls for the
		/// same PLC.
		/// </summary>
		public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
		{
			if (WizardModel != null)
			{
				IDeviceIdentification plcIdentification = WizardModel.PlcIdentification;

				if (oldPlcDeviceIdentification != plcIdentification)
				{
					// Order matters here: dependent lookups pass an earlier result as parent (the
					// Modbus port under the serial COM device, Modbus TCP under the Ethernet
					// adapter, the CAN managers under the CAN bus), so those lines must stay after
					// their parent's lookup.
					modbusCOM = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, plcIdentification, CodeBus.ModbusSerial.ModbusCom.DeviceLook.IsDevice);
					modbusPort = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, modbusCOM, CodeBus.ModbusSerial.ModbusMaster.DeviceLook.IsDevice);
					etherCATMaster = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, plcIdentification, EthercatMaster.DeviceLook.IsDevice);
					ethercatMasterMotion = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, plcIdentification, EthercatMasterMotion.DeviceLook.IsDevice);
					ethernet = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, plcIdentification, CodeBus.Ethernet.EthernetAdapter.DeviceLook.IsDevice);
					modbusTCPMaster = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, ethernet, CodeBus.ModbusTCP.ModbusMaster.DeviceLook.IsDevice);
					modbusTCPSlave = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, ethernet, CodeBus.ModbusTCP.ModbusSlave.DeviceLook.IsDevice);
					canBus = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, plcIdentification, CodeBus.Can.CanBus.DeviceLook.IsDevice);
					canOpen = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, canBus, CodeBus.Can.CanOpenMgr.DeviceLook.IsDevice);
					canOpenSoftmotion = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, canBus, CodeBus.Can.CanOpenMgrMotion.DeviceLook.IsDevice);
					j1939 = CoDeSysDeviceHelper.GetNewestDeviceIdentificationWeldera(plcIdentification, canBus, CodeBus.Can.J1939Manager.DeviceLook.IsDevice);

					// The last argument is the port's interface name; it is matched against the
					// constraint filters and, with spaces removed, used in the generated device
					// names.
					FillComboBox(com2Combo, com2Label, plcIdentification, "COM 2");
					FillComboBox(com3Combo, com3Label, plcIdentification, "COM 3");
					FillComboBox(lanACombo, lanALabel, plcIdentification, "LAN A");
					FillComboBox(lanBCombo, lanBLabel, plcIdentification, "LAN B");
					FillComboBox(canBusCombo, canBusLabel, plcIdentification, "CAN");

					// Recorded only after all five drop-downs are filled.
					oldPlcDeviceIdentification = plcIdentification;
				}
			}
		}

		/// <summary>
		/// Adds one entry per call, filled with the device data of each port's current selection; a
		/// port left on None contributes an empty list.
		/// </summary>
		public void AddFieldbusMasters(List<WizardFieldbusDevices> newMasters)
		{
			WizardFieldbusDevices newFieldbus = new WizardFieldbusDevices();

			newFieldbus.COM2.AddRange(COM2.DeviceData);
			newFieldbus.COM3.AddRange(COM3.DeviceData);
			newFieldbus.LANA.AddRange(LANA.DeviceData);
			newFieldbus.LANB.AddRange(LANB.DeviceData);
			newFieldbus.CANBus.AddRange(CANBus.DeviceData);

			newMasters.Add(newFieldbus);
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "TODO: Fix and remove this when possible.")]
		private WizardFieldbus GetFieldbus(ComboBox combo)
		{
			if (combo.SelectedItem is WizardFieldbus selectedFieldbus)
			{
				return selectedFieldbus;
			}

			return new WizardFieldbus(FieldbusType.None, new List<NewDeviceData>());
		}

		/// <summary>
		/// True only if both identifications are set and one of the include filters from the PLC's
		/// relationship with itself matches the interface device and lists interfaceName among its
		/// interfaces; a null anywhere along that chain gives false.
		/// </summary>
		private static bool HasInterfaceType(IDeviceIdentification devIdent, IDeviceIdentification interfaceIdent, string interfaceName)
		{
			if (devIdent != null && interfaceIdent != null)
			{
				var filterIncludes = Deps.DeviceConstraintsService.GetDeviceRelationship(devIdent, devIdent)?.Filter?.Includes;
				if (filterIncludes != null)
				{
					foreach (var filter in filterIncludes)
					{
						if (filter.MatchDevice(interfaceIdent))
						{
							foreach (var idName in filter.Interfaces)
							{
								if (idName == interfaceName)
								{
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		private void FillComboBox(ComboBox comboBox, Label label, IDeviceIdentification targetIdentification, string interfaceName)
		{
			// The previous selection's text is kept so it can be reselected after the items are
			// rebuilt.
			string oldText = comboBox.Text;
			bool hide = true;

			comboBox.Items.Clear();
			// The None entry is always at index 0.
			comboBox.Items.Add(new WizardFieldbus(FieldbusType.None, new List<NewDeviceData>()));

			// Each check adds an option only if the PLC lists that device on this port and every
			// device the option needs was resolved. Example: for "COM 2" the names become
			// "Modbus_COM2" and "Modbus_Master_COM2_Port".
			if (HasInterfaceType(targetIdentification, modbusCOM, interfaceName) && modbusCOM != null && modbusPort != null)
			{
				var data = new List<NewDeviceData>();
				string interfaceString = interfaceName.Replace(" ", String.Empty);
				data.Add(new NewDeviceData(modbusCOM, "Modbus_" + interfaceString));
				data.Add(new NewDeviceData(modbusPort, "Modbus_Master_" + interfaceString + "_Port"));
				comboBox.Items.Add(new WizardFieldbus(FieldbusType.ModbusRTUMaster, data));
				hide = false;
			}
			if (HasInterfaceType(targetIdentification, etherCATMaster, interfaceName) && etherCATMaster != null)
			{
				var data = new List<NewDeviceData>();
				data.Add(new NewDeviceData(etherCATMaster, String.Empty));
				comboBox.Items.Add(new WizardFieldbus(FieldbusType.EtherCAT, data));
				hide = false;
			}
			if (HasInterfaceType(targetIdentification, ethercatMasterMotion, interfaceName) && ethercatMasterMotion != null)
			{
				List<NewDeviceData> data = new List<NewDeviceData> { new NewDeviceData(ethercatMasterMotion, String.Empty) };
				comboBox.Items.Add(new WizardFieldbus(FieldbusType.EtherCATSoftmotion, data));
				hide = false;
			}
			// Both Modbus TCP options carry an Ethernet adapter entry named from the port, e.g.
			// "Ethernet_LANA" for "LAN A".
			if (HasInterfaceType(targetIdentification, ethernet, interfaceName))
			{
				if (ethernet != null && modbusTCPMaster != null)
				{
					var data = new List<NewDeviceData>();
					string interfaceString = interfaceName.Replace(" ", String.Empty);
					data.Add(new NewDeviceData(ethernet, "Ethernet_" + interfaceString));
					data.Add(new NewDeviceData(modbusTCPMaster, "Modbus_TCP_Master_" + interfaceString));
					comboBox.Items.Add(new WizardFieldbus(FieldbusType.ModbusTCPMaster, data));
					hide = false;
				}
				if (ethernet != null && modbusTCPSlave != null)
				{
					var data = new List<NewDeviceData>();
					string interfaceString = interfaceName.Replace(" ", String.Empty);
					data.Add(new NewDeviceData(ethernet, "Ethernet_" + interfaceString));
					data.Add(new NewDeviceData(modbusTCPSlave, "Modbus_TCP_Slave_" + interfaceString));
					comboBox.Items.Add(new WizardFieldbus(FieldbusType.ModbusTCPSlave, data));
					hide = false;
				}
			}

			// Each CAN option lists the CAN bus device first and its manager second, both with
			// empty names.
			if (HasInterfaceType(targetIdentification, canBus, interfaceName))
			{
				if (canOpen != null)
				{
					List<NewDeviceData> data = new List<NewDeviceData>();

					data.Add(new NewDeviceData(canBus, String.Empty));
					data.Add(new NewDeviceData(canOpen, String.Empty));

					comboBox.Items.Add(new WizardFieldbus(FieldbusType.CANOpen, data));
					hide = false;
				}

				if (canOpenSoftmotion != null)
				{
					List<NewDeviceData> data = new List<NewDeviceData> { new NewDeviceData(canBus, String.Empty), new NewDeviceData(canOpenSoftmotion, String.Empty) };

					comboBox.Items.Add(new WizardFieldbus(FieldbusType.CANOpenSoftmotion, data));
					hide = false;
				}

				if (j1939 != null)
				{
					List<NewDeviceData> data = new List<NewDeviceData>();
					data.Add(new NewDeviceData(canBus, String.Empty));
					data.Add(new NewDeviceData(j1939, String.Empty));

					comboBox.Items.Add(new WizardFieldbus(FieldbusType.J1939, data));
					hide = false;
				}
			}

			// FindStringExact returns -1 when the old text is gone; that case and a match at index
			// 0 both select None.
			int foundIdx = comboBox.FindStringExact(oldText);
			comboBox.SelectedIndex = (foundIdx > 0) ? foundIdx : 0;

			// Hiding depends only on whether any option besides None was added in this rebuild.
			if (hide)
			{
				comboBox.Visible = false;
				label.Visible = false;
			}
			else
			{
				comboBox.Visible = true;
				label.Visible = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldbusConfigurationControl));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.lanBCombo = new System.Windows.Forms.ComboBox();
			this.lanBLabel = new System.Windows.Forms.Label();
			this.lanACombo = new System.Windows.Forms.ComboBox();
			this.lanALabel = new System.Windows.Forms.Label();
			this.com3Combo = new System.Windows.Forms.ComboBox();
			this.com3Label = new System.Windows.Forms.Label();
			this.com2Combo = new System.Windows.Forms.ComboBox();
			this.com2Label = new System.Windows.Forms.Label();
			this.lblInfoFieldbusConfig = new System.Windows.Forms.Label();
			this.canBusLabel = new System.Windows.Forms.Label();
			this.canBusCombo = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.canBusCombo, 0, 11);
			this.tableLayoutPanel1.Controls.Add(this.canBusLabel, 0, 10);
			this.tableLayoutPanel1.Controls.Add(this.lanBCombo, 0, 9);
			this.tableLayoutPanel1.Controls.Add(this.lanBLabel, 0, 8);
			this.tableLayoutPanel1.Controls.Add(this.lanACombo, 0, 7);
			this.tableLayoutPanel1.Controls.Add(this.lanALabel, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.com3Combo, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.com3Label, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.com2Combo, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.com2Label, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.lblInfoFieldbusConfig, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// lanBCombo
			// 
			resources.ApplyResources(this.lanBCombo, "lanBCombo");
			this.lanBCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lanBCombo.FormattingEnabled = true;
			this.lanBCombo.Items.AddRange(new object[] {
            resources.GetString("lanBCombo.Items")});
			this.lanBCombo.Name = "lanBCombo";
			// 
			// lanBLabel
			// 
			resources.ApplyResources(this.lanBLabel, "lanBLabel");
			this.lanBLabel.Name = "lanBLabel";
			// 
			// lanACombo
			// 
			resources.ApplyResources(this.lanACombo, "lanACombo");
			this.lanACombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lanACombo.FormattingEnabled = true;
			this.lanACombo.Items.AddRange(new object[] {
            resources.GetString("lanACombo.Items")});
			this.lanACombo.Name = "lanACombo";
			// 
			// lanALabel
			// 
			resources.ApplyResources(this.lanALabel, "lanALabel");
			this.lanALabel.Name = "lanALabel";
			// 
			// com3Combo
			// 
			resources.ApplyResources(this.com3Combo, "com3Combo");
			this.com3Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.com3Combo.FormattingEnabled = true;
			this.com3Combo.Items.AddRange(new object[] {
            resources.GetString("com3Combo.Items")});
			this.com3Combo.Name = "com3Combo";
			// 
			// com3Label
			// 
			resources.ApplyResources(this.com3Label, "com3Label");
			this.com3Label.Name = "com3Label";
			// 
			// com2Combo
			// 
			resources.ApplyResources(this.com2Combo, "com2Combo");
			this.com2Combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.com2Combo.FormattingEnabled = true;
			this.com2Combo.Items.AddRange(new object[] {
            resources.GetString("com2Combo.Items")});
			this.com2Combo.Name = "com2Combo";
			// 
			// com2Label
			// 
			resources.ApplyResources(this.com2Label, "com2Label");
			this.com2Label.Name = "com2Label";
			// 
			// lblInfoFieldbusConfig
			// 
			resources.ApplyResources(this.lblInfoFieldbusConfig, "lblInfoFieldbusConfig");
			this.lblInfoFieldbusConfig.Name = "lblInfoFieldbusConfig";
			// 
			// canBusLabel
			// 
			resources.ApplyResources(this.canBusLabel, "canBusLabel");
			this.canBusLabel.Name = "canBusLabel";
			// 
			// canBusCombo
			// 
			resources.ApplyResources(this.canBusCombo, "canBusCombo");
			this.canBusCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.canBusCombo.FormattingEnabled = true;
			this.canBusCombo.Items.AddRange(new object[] {
            resources.GetString("canBusCombo.Items")});
			this.canBusCombo.Name = "canBusCombo";
			// 
			// FieldbusConfigurationControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "FieldbusConfigurationControl";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
