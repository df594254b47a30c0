/*
 * Hosts a device data grid for editing the request bindings of the Modbus device open in the
 * editor. A footer shows the diagnostic variable type and holds buttons that generate diagnostic
 * and disable variables. The constructor registers the client, NX5100 and master request bindings
 * and picks one binding type from the edited device and its parent. It then reads the diagnostic
 * type for that binding from the device object and builds both variable generators. Reload, save,
 * selection and standard commands are passed to the grid, and each generate button saves the
 * editor, generates, then reloads.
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
    using CodeBase.Extensions;
    using CodeBase.Mappings;
    using CodeBaseUI.ControlUserStatus;
    using CodeBaseUI.OnlineMode;
    using Modbus.Client.Bindings;
    using global::Modbus.Client;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.OnlineHelp;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;

    public class ModbusDeviceRequestsControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Per-user grid state keyed by the edited object's GUID and this control's full type name;
        /// Reload restores it after the grid reloads.
        /// </summary>
        private readonly ControlUserStatusManager _controlUserStatusMgr;
        /// <summary>
        /// Its Controls list is what OnlineModeExcludeList hands to the page.
        /// </summary>
        private readonly OnlineControlsManager _onlineControlsMgr = new OnlineControlsManager();

        private IDeviceEditorFrame _deviceEditorFrame;
        /// <summary>
        /// Creates diagnostic variables whose type is the custom tag read in the constructor.
        /// </summary>
        private VariableGenerator _diagnosticVariableGenerator;
        /// <summary>
        /// Creates disable variables of the fixed type BOOL.
        /// </summary>
        private VariableGenerator _disableVariableGenerator;
        /// <summary>
        /// Chosen in the constructor and shared by the custom-tag lookup and both generate
        /// handlers.
        /// </summary>
        private Type _deviceBindingType;

        public ModbusDeviceRequestsControl(IDeviceEditorFrame deviceEditorFrame)
        {
            this.InitializeComponent();

            this._deviceEditorFrame = deviceEditorFrame;
            var adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientDeviceRequestBinding));
            adapter.AddDeviceBindType(typeof(ModbusClientNX5100RequestBinding));
            adapter.AddDeviceBindType(typeof(ModbusMasterDeviceRequestBinding));

            // Unlike the mappings control, all three Setup flags are fixed here as false, true,
            // true.
            this.deviceDataGrid.Setup(adapter, deviceEditorFrame.Editor.ProjectHandle, deviceEditorFrame.Editor.ObjectGuid, false, true, true);

            // The choice takes two steps: the edited device picks client or master, then an NX5100
            // parent overrides either result. For example, a master device under a
            // ModbusClientNX5100Binding parent first gets ModbusMasterDeviceRequestBinding, then
            // ModbusClientNX5100RequestBinding. A client device under any other parent keeps
            // ModbusClientDeviceRequestBinding.
            this._deviceBindingType = IsModbusClient(deviceEditorFrame) ? typeof(ModbusClientDeviceRequestBinding) : typeof(ModbusMasterDeviceRequestBinding);
            this._deviceBindingType = IsModbusNX5100Slave(deviceEditorFrame) ? typeof(ModbusClientNX5100RequestBinding) : this._deviceBindingType;
            // Reads the ReqDiagnosticVarType tag for the chosen binding type. The direct cast
            // requires the edited object to be an IDeviceObject and throws InvalidCastException
            // otherwise. The same value is shown in the text box and used as the diagnostic
            // variable type, so the two agree.
            string type = adapter.GetCustomTag(this._deviceBindingType, (IDeviceObject)_deviceEditorFrame.Editor.GetObjectToRead().Object, "ReqDiagnosticVarType");
            this.txtDiagVarType.Text = type;
            this._diagnosticVariableGenerator = new VariableGenerator(_deviceEditorFrame.Editor, "ReqDiagnostics", "REQDG", type);
            this._disableVariableGenerator = new VariableGenerator(_deviceEditorFrame.Editor, "Disables", "DISABLE", "BOOL");

            // handle online changes
            this._onlineControlsMgr.AddHandler(new OnlineDeviceDataGridHandler(this.deviceDataGrid));

            // user status
            this._controlUserStatusMgr = new ControlUserStatusManager(deviceEditorFrame.Editor.ObjectGuid, this.GetType().FullName);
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
            // it.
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
            // No keyword is returned; the help topic comes from GetOnlineHelpUrl.
            return null;
        }

        public string GetOnlineHelpUrl()
        {
            // Uses only the edited device's client-or-master check, so an NX5100 parent does not
            // change which help file is chosen.
            string helpFile = IsModbusClient(this._deviceEditorFrame) ? "Veltebex.Hadron.Modbus.Client.chm" : "Veltebex.Hadron.Modbus.Master.chm";
            string url = string.Format(CultureInfo.InvariantCulture, "{0}::/MODBUS Device/Requests.htm", helpFile);
            return url;
        }

        /// <summary>
        /// Loads the edited object itself and checks the first binding found. No binding gives
        /// false, and only the exact client or NX5100 client device binding types give true.
        /// </summary>
        private static bool IsModbusClient(IDeviceEditorFrame deviceEditorFrame)
        {
            var adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
            adapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));
            adapter.AddDeviceBindType(typeof(ModbusMasterDeviceBinding));

            IDeviceBinding deviceBinding = adapter.LoadDevices(deviceEditorFrame.Editor.GetObjectToRead()).FirstOrDefault();

            return deviceBinding is null ? false : deviceBinding.GetType() == typeof(ModbusClientDeviceBinding) || deviceBinding.GetType() == typeof(ModbusClientNX5100Binding);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "TODO: Fix and remove this when possible.")]
        private static bool IsModbusNX5100Slave(IDeviceEditorFrame deviceEditorFrame)
        {
            var adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));
            var stub = SystemInstances.ObjectMgr.GetMetaObjectStub(deviceEditorFrame.Editor.GetObjectToRead().ProjectHandle, deviceEditorFrame.Editor.GetObjectToRead().ParentObjectGuid);
            IDeviceBinding deviceBinding = adapter.LoadDevices(stub.ToMetaObject(false)).FirstOrDefault();
            return deviceBinding != null && deviceBinding.GetType() == typeof(ModbusClientNX5100Binding);
        }

        private void OnGenerateDiagnosticVariablesClick(object sender, EventArgs e)
        {
            // Saves first so pending edits are stored before generation, then reloads the editor
            // so the grid shows the generated variables.
            this._deviceEditorFrame.Editor.Save(true);
            // Calls GenerateVariables with the DiagnosticVariable property, where the mappings
            // control calls GenerateVariablesByMappingVariable.
            this._diagnosticVariableGenerator.GenerateVariables(this._deviceBindingType, "DiagnosticVariable");
            this._deviceEditorFrame.Editor.Reload();
        }

        private void OnGenerateDisableVariablesClick(object sender, EventArgs e)
        {
            this._deviceEditorFrame.Editor.Save(true);
            // Follows the same save, generate, reload order; only the generator and the
            // DisablingVariable property differ.
            this._disableVariableGenerator.GenerateVariables(this._deviceBindingType, "DisablingVariable");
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusDeviceRequestsControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.deviceDataGrid = new CodeBase.Grid.DeviceDataGrid();
            this.footerLayout = new System.Windows.Forms.TableLayoutPanel();
            this.btnGenDisableVar = new System.Windows.Forms.Button();
            this.btnGenDiagnosticVar = new System.Windows.Forms.Button();
            this.lblDiagVarType = new System.Windows.Forms.Label();
            this.txtDiagVarType = new System.Windows.Forms.TextBox();
            this.mainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid)).BeginInit();
            this.footerLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.deviceDataGrid, 0, 0);
            this.mainLayout.Controls.Add(this.footerLayout, 0, 1);
            this.mainLayout.Name = "mainLayout";
            // 
            // deviceDataGrid
            // 
            this.deviceDataGrid.AllowUserToResizeRows = false;
            this.deviceDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mainLayout.SetColumnSpan(this.deviceDataGrid, 2);
            resources.ApplyResources(this.deviceDataGrid, "deviceDataGrid");
            this.deviceDataGrid.Name = "deviceDataGrid";
            // 
            // footerLayout
            // 
            resources.ApplyResources(this.footerLayout, "footerLayout");
            this.footerLayout.Controls.Add(this.btnGenDisableVar, 3, 0);
            this.footerLayout.Controls.Add(this.btnGenDiagnosticVar, 2, 0);
            this.footerLayout.Controls.Add(this.lblDiagVarType, 0, 0);
            this.footerLayout.Controls.Add(this.txtDiagVarType, 1, 0);
            this.footerLayout.Name = "footerLayout";
            // 
            // btnGenDisableVar
            // 
            resources.ApplyResources(this.btnGenDisableVar, "btnGenDisableVar");
            this.btnGenDisableVar.Name = "btnGenDisableVar";
            this.btnGenDisableVar.UseVisualStyleBackColor = true;
            this.btnGenDisableVar.Click += new System.EventHandler(this.OnGenerateDisableVariablesClick);
            // 
            // btnGenDiagnosticVar
            // 
            resources.ApplyResources(this.btnGenDiagnosticVar, "btnGenDiagnosticVar");
            this.btnGenDiagnosticVar.Name = "btnGenDiagnosticVar";
            this.btnGenDiagnosticVar.UseVisualStyleBackColor = true;
            this.btnGenDiagnosticVar.Click += new System.EventHandler(this.OnGenerateDiagnosticVariablesClick);
            // 
            // lblDiagVarType
            // 
            resources.ApplyResources(this.lblDiagVarType, "lblDiagVarType");
            this.lblDiagVarType.Name = "lblDiagVarType";
            // 
            // txtDiagVarType
            // 
            resources.ApplyResources(this.txtDiagVarType, "txtDiagVarType");
            this.txtDiagVarType.Name = "txtDiagVarType";
            this.txtDiagVarType.ReadOnly = true;
            // 
            // ModbusDeviceRequestsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "ModbusDeviceRequestsControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGrid)).EndInit();
            this.footerLayout.ResumeLayout(false);
            this.footerLayout.PerformLayout();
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
        private Button btnGenDiagnosticVar;
        private Button btnGenDisableVar;
        /// <summary>
        /// The footer row holds the label, the type text box, the diagnostic button and the disable
        /// button in columns 0 to 3.
        /// </summary>
        private TableLayoutPanel footerLayout;
        private Label lblDiagVarType;
        /// <summary>
        /// Read-only; filled once in the constructor with the diagnostic type tag, and Reload does
        /// not refresh it.
        /// </summary>
        private TextBox txtDiagVarType;
    }
}
