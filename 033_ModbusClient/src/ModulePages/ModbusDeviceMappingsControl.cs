/*
 * Hosts a device data grid for editing the Modbus mapping bindings of the device open in the
 * editor, plus a button that generates quality variables. The constructor registers the binding
 * types the grid may load and sets up the grid. It then checks whether the edited device is a
 * client or a master to pick the binding type used for generation, and connects the online-mode
 * and user-status managers to the grid. The public members pass reload, save, selection and
 * standard commands on to the grid, so the hosting page only ever talks to this control. The help
 * URL also depends on the client-or-master check.
 */
namespace Modbus.Client.ModulePages
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using CodeBase;
    using CodeBase.DeviceBinding;
    using CodeBase.Mappings;
    using CodeBaseUI.ControlUserStatus;
    using CodeBaseUI.OnlineMode;
    using Modbus.Client.Bindings;
    using global::Modbus.Client;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.OnlineHelp;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceEditor;

    public class ModbusDeviceMappingsControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Keeps per-user view state of the grid, keyed by the edited object's GUID and this
        /// control's full type name; Reload restores it.
        /// </summary>
        private readonly ControlUserStatusManager _controlUserStatusMgr;
        /// <summary>
        /// Tracks which controls follow online mode; its Controls list is what
        /// OnlineModeExcludeList exposes to the page.
        /// </summary>
        private readonly OnlineControlsManager _onlineControlsMgr = new OnlineControlsManager();

        private IDeviceEditorFrame _deviceEditorFrame;
        private VariableGenerator _variableGenerator;
        /// <summary>
        /// Binding type handed to the variable generator: the client mapping binding when
        /// IsModbusClient is true, otherwise the master mapping binding.
        /// </summary>
        private Type _deviceBindingType;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1024:ColonsMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusDeviceMappingsControl(IDeviceEditorFrame deviceEditorFrame, bool isNX5100IOModule = false, bool isNX5100 = false)
        {
            this.InitializeComponent();

            this._deviceEditorFrame = deviceEditorFrame;
            // The adapter lists the binding types the grid may load; the client, NX5100 and master
            // mapping bindings are registered in every case.
            var adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientDeviceMappingBinding));
            adapter.AddDeviceBindType(typeof(ModbusClientNX5100MappingBinding));
            adapter.AddDeviceBindType(typeof(ModbusMasterDeviceMappingBinding));
            // When isNX5100 is true, the NX1001, NX2001, NX6000 and NX6100 mapping bindings are
            // left out, so the grid cannot load those four types.
            if (!isNX5100)
            {
                adapter.AddDeviceBindType(typeof(ModbusClientNX1001MappingBinding));
                adapter.AddDeviceBindType(typeof(ModbusClientNX2001MappingBinding));
                adapter.AddDeviceBindType(typeof(ModbusClientNX6000MappingBinding));
                adapter.AddDeviceBindType(typeof(ModbusClientNX6100MappingBinding));
            }

            // The first Setup flag is always false, and the last two are both the inverse of
            // isNX5100IOModule, so passing true clears both of them at once.
            this.deviceDataGrid.Setup(adapter, deviceEditorFrame.Editor.ProjectHandle, deviceEditorFrame.Editor.ObjectGuid, false, !isNX5100IOModule, !isNX5100IOModule);

            // There are only two outcomes: the NX5100 mapping binding is registered with the grid
            // but never chosen here, so an NX5100 client device still gets the plain client
            // mapping binding type for generation.
            this._deviceBindingType = IsModbusClient(deviceEditorFrame) ? typeof(ModbusClientDeviceMappingBinding) : typeof(ModbusMasterDeviceMappingBinding);
            // Built once per control from the editor and fixed names, then reused by every click
            // of the generate button.
            this._variableGenerator = new VariableGenerator(_deviceEditorFrame.Editor, "Qualities", "QUALITY", "LibDataTypes.QUALITY");

            var engine = SystemInstances.Engine as IEngine3;
            // The button keeps its designer visibility unless the OEM customization defines this
            // key; when the key is present, a true value hides the button and a false value shows
            // it.
            if (engine.OEMCustomization.HasValue("Modbus", "IsIgnoreQualityProperty"))
            {
                this.btnGenQualityVar.Visible = !engine.OEMCustomization.GetBoolValue("Modbus", "IsIgnoreQualityProperty");
            }

            // handle online changes
            this._onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(this.deviceDataGrid));

            // user status
            this._controlUserStatusMgr = new ControlUserStatusManager(deviceEditorFrame.Editor.ObjectGuid, this.GetType().FullName);
            // Both managers are bound to the same grid; this user-status handler is what Reload
            // restores through RestoreAll.
            this._controlUserStatusMgr.AddHandler(new DeviceDataGridUserStatusHandler(this.deviceDataGrid));
        }

        public IList<Control> OnlineModeExcludeList
        {
            get
            {
                return this._onlineControlsMgr.Controls;
            }
        }

        public void UpdateOnlineMode(bool isOnline)
        {
            this._onlineControlsMgr.UpdateOnlineMode(isOnline);
        }

        public void Reload()
        {
            // The grid reloads its content first, and the saved user status is then restored onto
            // the reloaded grid.
            this.deviceDataGrid.Reload();
            this._controlUserStatusMgr.RestoreAll();
        }

        public void Save()
        {
            this.deviceDataGrid.Save();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            // Selection checks are answered by the grid alone; this control adds no checks of its
            // own.
            return this.deviceDataGrid.CanSelectPosition(position, length);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            this.deviceDataGrid.SelectPosition(position, length);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            return this.deviceDataGrid.CanExecuteStandardCommand(commandGuid);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "The parameter name is correct.")]
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            this.deviceDataGrid.ExecuteStandardCommand(commandGuid);
        }

        public string GetOnlineHelpKeyword()
        {
            // No keyword is returned; the help topic for this control comes from GetOnlineHelpUrl.
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            // IsModbusClient loads the device bindings again on each call; any result other than
            // client, including no device at all, selects the master help file.
            string helpFile = IsModbusClient(this._deviceEditorFrame) ? "Veltebex.Hadron.Modbus.Client.chm" : "Veltebex.Hadron.Modbus.Master.chm";
            // Gives a compiled help path such as "Veltebex.Hadron.Modbus.Client.chm::/MODBUS
            // Device/Mappings.htm".
            string url = string.Format(CultureInfo.InvariantCulture, "{0}::/MODBUS Device/Mappings.htm", helpFile);
            return url;
        }

        /// <summary>
        /// Loads the edited object through an adapter that knows only the client, NX5100 client and
        /// master device bindings, and looks at the first binding found. It returns false when
        /// nothing loads. Otherwise it returns true only when that binding's exact type is one of
        /// the two client types, so a subclass of either would count as master.
        /// </summary>
        private static bool IsModbusClient(IDeviceEditorFrame deviceEditorFrame)
        {
            var adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
            adapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));
            adapter.AddDeviceBindType(typeof(ModbusMasterDeviceBinding));
            IDeviceBinding modbusDevice = adapter.LoadDevices(deviceEditorFrame.Editor.GetObjectToRead()).FirstOrDefault();
            return modbusDevice is null ? false : modbusDevice.GetType() == typeof(ModbusClientDeviceBinding) || modbusDevice.GetType() == typeof(ModbusClientNX5100Binding);
        }

        private void GenQualityVarOnClick(object sender, EventArgs e)
        {
            // Saves the editor first so pending edits are stored before the generator runs, then
            // reloads so the grid shows what the generator wrote.
            this._deviceEditorFrame.Editor.Save(true);
            // Generates for the binding type fixed in the constructor, driven by the mapping
            // property named QualityVariable.
            this._variableGenerator.GenerateVariablesByMappingVariable(this._deviceBindingType, "QualityVariable");
            this._deviceEditorFrame.Editor.Reload();
        }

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusDeviceMappingsControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.deviceDataGrid = new CodeBase.Grid.DeviceDataGrid();
            this.btnGenQualityVar = new System.Windows.Forms.Button();
            this.mainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.deviceDataGrid, 0, 0);
            this.mainLayout.Controls.Add(this.btnGenQualityVar, 0, 1);
            this.mainLayout.Name = "mainLayout";
            // 
            // deviceDataGrid
            // 
            resources.ApplyResources(this.deviceDataGrid, "deviceDataGrid");
            this.deviceDataGrid.AllowUserToResizeRows = false;
            this.deviceDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mainLayout.SetColumnSpan(this.deviceDataGrid, 2);
            this.deviceDataGrid.Name = "deviceDataGrid";
            // 
            // btnGenQualityVar
            // 
            resources.ApplyResources(this.btnGenQualityVar, "btnGenQualityVar");
            this.btnGenQualityVar.Name = "btnGenQualityVar";
            this.btnGenQualityVar.UseVisualStyleBackColor = true;
            this.btnGenQualityVar.Click += new System.EventHandler(this.GenQualityVarOnClick);
            // 
            // ModbusDeviceMappingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "ModbusDeviceMappingsControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Component Designer generated code

        /// <summary>
        /// Created in InitializeComponent; every grid call in this class goes through this field.
        /// </summary>
        private CodeBase.Grid.DeviceDataGrid deviceDataGrid;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.ComponentModel.IContainer components;
        private Button btnGenQualityVar;
    }
}
