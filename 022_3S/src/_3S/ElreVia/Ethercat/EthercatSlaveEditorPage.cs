/*
 * Shows and edits the settings of one EtherCAT slave connector as a Windows Forms page. It covers
 * station addresses, distributed clock Sync0/Sync1 timing, expert timeouts and start-up checks,
 * cyclic unit control bits and the station alias, and it shows the slave's live state while
 * online. Reload copies the connector's host parameters, the master connector's cycle time and
 * auto-config flag, and the device description's distributed-clock presets into the controls. It
 * keeps _bReloadActive raised while doing so, so the change handlers don't write the loaded values
 * back. Most handlers write their connector parameter at once, but the DC enable, Sync enables,
 * shift times, preset index and factor strings are written only by Save with bCommit after
 * SetProjectChange has set _bChange. The Paint handler calls Reload whenever a frame parameter
 * change was signalled or the master's auto-config bit or cycle time differs from what the page
 * shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using _3S.ElreVia;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// EthercatSlaveEditorPage
	/// </summary>
	public class EthercatSlaveEditorPage : System.Windows.Forms.UserControl, IEditorPage, IEditorPageAppearance
	{
		/// <summary>
		/// Reads and writes the bAutoconfig field, which is separate from _bAutoConfig; Reload
		/// fills _bAutoConfig from the master's auto-config parameter, and the Paint handler
		/// compares against that one.
		/// </summary>
		public bool bExpertstate
		{
			get { return bAutoconfig; }
			set { bAutoconfig = value; }
		}

		/// <summary>
		/// Frame that hands out this page's connector; the page calls GetConnector(id, false) when
		/// it only reads and GetConnector(id, true) before any write.
		/// </summary>
		private IConnectorEditorFrame _ParentFrame;
		private int _ConnectorId;
		private bool bAutoconfig;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Auto-increment address, shown as a number from -65535 to 0 but stored in the parameter
		/// as the unsigned 32-bit image of that value, so -3 is stored as 4294967293.
		/// </summary>
		private System.Windows.Forms.NumericUpDown _numAutoIncAdr;
		/// <summary>
		/// Physical address in the range 0 to 65535, copied to and from the parameter as the
		/// control's text.
		/// </summary>
		private System.Windows.Forms.NumericUpDown _numETCAdr;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox _grpDistributedClock;
		private System.Windows.Forms.TextBox _tbSlaveState;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox _ckbDCEnable;
		private System.Windows.Forms.TextBox _tbCycleTime;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown _numCycleTimeSync0;
		private System.Windows.Forms.ComboBox _cbSync0UnitCycle;
        private System.Windows.Forms.RadioButton _rbSync0UserDefined;
		private System.Windows.Forms.CheckBox _ckBSync0;
        private System.Windows.Forms.RadioButton _rbSync0UnitCycle;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox _grpSync0;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.CheckBox _ckbExpert;
		private System.Windows.Forms.GroupBox _gBTimeouts;
		private System.Windows.Forms.Label _lblms3;
		private System.Windows.Forms.Label _lblPreop;
		private System.Windows.Forms.NumericUpDown _numPreopSafe;
		private System.Windows.Forms.Label _lblms2;
		private System.Windows.Forms.Label _lblInit;
		private System.Windows.Forms.NumericUpDown _numInitPreop;
		private System.Windows.Forms.Label _lblms1;
		private System.Windows.Forms.Label _lblSDO;
		private System.Windows.Forms.NumericUpDown _numSDOAccess;
		private System.Windows.Forms.GroupBox _gbStartCheck;
		private System.Windows.Forms.CheckBox _ckbProductID;
		private System.Windows.Forms.CheckBox _ckbVendorID;
		private System.Windows.Forms.GroupBox _grpSync1;
		private System.Windows.Forms.NumericUpDown _numCycleTimeSync1;
		private System.Windows.Forms.ComboBox _cbSync1UnitCycle;
        private System.Windows.Forms.RadioButton _rbSync1UserDefined;
        private System.Windows.Forms.RadioButton _rbSync1UnitCycle;
		private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox _ckbSync1;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox _cbSelectDC;
		private System.Windows.Forms.NumericUpDown _numShiftTime1;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown _numShiftTime0;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.GroupBox _gbCyclicUnitControl;
		private System.Windows.Forms.CheckBox _ckbLatchUnit1;
		private System.Windows.Forms.CheckBox _ckbLatchUnit0;
		private System.Windows.Forms.CheckBox _ckbCyclicUnit;
        private System.Windows.Forms.GroupBox _grpStationAlias;
        private System.Windows.Forms.CheckBox _ckbStationAlias;
        private System.Windows.Forms.NumericUpDown _numStationAlias;
        private Panel panel3;
        private Panel _panelExpert;
        private Panel _panelDiagnosis;
        private Panel _panelSettings;
		/// <summary>
		/// Marks the Sync1 cycle time field when _tbCycleTimeSync1_TextChanged rejects its value,
		/// and is cleared again when a Sync0 or Sync1 time is accepted.
		/// </summary>
		private ErrorProvider errorProvider;

		/// <summary>
		/// Owning connector editor; Reload, ShowExpertSettings and the watch setup read its
		/// XmlHelper, host object, master connector and online flag.
		/// </summary>
		private EthercatSlaveConnectorEditor _editor;
        /// <summary>
        /// Set by the frame's ParameterChanged event, or by the Paint handler when the master
        /// settings differ from the page; the next paint calls Reload and then clears it.
        /// </summary>
        private bool _bReload;
        /// <summary>
        /// Set by SetProjectChange; Save writes the deferred distributed-clock parameters only
        /// while it is true, and clears it before writing.
        /// </summary>
        private bool _bChange;

        /// <summary>
        /// Names of the watched variables; each is appended to the device name plus a dot. Index 0
        /// is never watched because every loop over the watches starts at 1.
        /// </summary>
        private string[] _varname = new string[] {"", "m_wSlaveStateAct"};
        /// <summary>
        /// Watch handles that run parallel to _varname; each live handle has OnOvrChanged attached
        /// and is detached and released before it is replaced, and again when the window handle is
        /// destroyed.
        /// </summary>
        private IOnlineVarRef[] _ovr;
        private int _numVars;

        /// <summary>
        /// Offset returned by ETCHelper.CalculateAutoAddress for this slave; under master
        /// auto-config it fixes the physical address at offset + 1001 and the auto-increment
        /// address at -offset, so offset 2 gives 1003 and -2.
        /// </summary>
        private int _iSlaveOffset = 0;

        /// <summary>
        /// Bit 0 of the master's auto-config parameter as last read by Reload; it stays unchanged
        /// when the master has no such parameter.
        /// </summary>
        private bool _bAutoConfig;
        /// <summary>
        /// True while Reload or ShowDcComboBox sets controls in code; the change handlers return
        /// early while it is set, so loaded values are neither written to the connector nor flagged
        /// as user changes.
        /// </summary>
        private bool _bReloadActive;

		public EthercatSlaveEditorPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region IEditorPage-Implementierung

		/// <summary>
		/// The control that is displayed within the editor pane.
		/// </summary>
		public Control Control
		{
			get { return this; }
		}

        /// <summary>
        /// Builds the controls, takes their texts, positions and sizes from the resource file, and
        /// wires each change event to its handler; the three cyclic-unit check boxes share one
        /// handler. Reload clears and rebuilds the Sync factor items added here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthercatSlaveEditorPage));
            this._numAutoIncAdr = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._numETCAdr = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._grpDistributedClock = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this._cbSelectDC = new System.Windows.Forms.ComboBox();
            this._grpSync1 = new System.Windows.Forms.GroupBox();
            this._numShiftTime1 = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label9 = new System.Windows.Forms.Label();
            this._numCycleTimeSync1 = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._cbSync1UnitCycle = new System.Windows.Forms.ComboBox();
            this._rbSync1UserDefined = new System.Windows.Forms.RadioButton();
            this._rbSync1UnitCycle = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this._ckbSync1 = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this._tbCycleTime = new System.Windows.Forms.TextBox();
            this._ckbDCEnable = new System.Windows.Forms.CheckBox();
            this._grpSync0 = new System.Windows.Forms.GroupBox();
            this._numShiftTime0 = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.label8 = new System.Windows.Forms.Label();
            this._numCycleTimeSync0 = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._cbSync0UnitCycle = new System.Windows.Forms.ComboBox();
            this._rbSync0UserDefined = new System.Windows.Forms.RadioButton();
            this._rbSync0UnitCycle = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this._ckBSync0 = new System.Windows.Forms.CheckBox();
            this._tbSlaveState = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._ckbExpert = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this._ckbProductID = new System.Windows.Forms.CheckBox();
            this._ckbVendorID = new System.Windows.Forms.CheckBox();
            this._gbStartCheck = new System.Windows.Forms.GroupBox();
            this._gBTimeouts = new System.Windows.Forms.GroupBox();
            this._lblms3 = new System.Windows.Forms.Label();
            this._lblPreop = new System.Windows.Forms.Label();
            this._numPreopSafe = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._lblms2 = new System.Windows.Forms.Label();
            this._lblInit = new System.Windows.Forms.Label();
            this._numInitPreop = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._lblms1 = new System.Windows.Forms.Label();
            this._lblSDO = new System.Windows.Forms.Label();
            this._numSDOAccess = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._grpStationAlias = new System.Windows.Forms.GroupBox();
            this._ckbStationAlias = new System.Windows.Forms.CheckBox();
            this._numStationAlias = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._gbCyclicUnitControl = new System.Windows.Forms.GroupBox();
            this._ckbLatchUnit1 = new System.Windows.Forms.CheckBox();
            this._ckbLatchUnit0 = new System.Windows.Forms.CheckBox();
            this._ckbCyclicUnit = new System.Windows.Forms.CheckBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this._panelExpert = new System.Windows.Forms.Panel();
            this._panelDiagnosis = new System.Windows.Forms.Panel();
            this._panelSettings = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._numAutoIncAdr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numETCAdr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this._grpDistributedClock.SuspendLayout();
            this._grpSync1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numShiftTime1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numCycleTimeSync1)).BeginInit();
            this._grpSync0.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numShiftTime0)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numCycleTimeSync0)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this._gbStartCheck.SuspendLayout();
            this._gBTimeouts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numPreopSafe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numInitPreop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._numSDOAccess)).BeginInit();
            this._grpStationAlias.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numStationAlias)).BeginInit();
            this._gbCyclicUnitControl.SuspendLayout();
            this.panel3.SuspendLayout();
            this._panelExpert.SuspendLayout();
            this._panelDiagnosis.SuspendLayout();
            this._panelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // _numAutoIncAdr
            // 
            resources.ApplyResources(this._numAutoIncAdr, "_numAutoIncAdr");
            this._numAutoIncAdr.Name = "_numAutoIncAdr";
            this._numAutoIncAdr.TextChanged += new System.EventHandler(this._tbAutoIncAdr_TextChanged);
            // 
            // _numETCAdr
            // 
            resources.ApplyResources(this._numETCAdr, "_numETCAdr");
            this._numETCAdr.Name = "_numETCAdr";
            this._numETCAdr.TextChanged += new System.EventHandler(this._tbETCAdr_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._numAutoIncAdr);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this._numETCAdr);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _grpDistributedClock
            // 
            this._grpDistributedClock.Controls.Add(this.label7);
            this._grpDistributedClock.Controls.Add(this._cbSelectDC);
            this._grpDistributedClock.Controls.Add(this._grpSync1);
            this._grpDistributedClock.Controls.Add(this.label6);
            this._grpDistributedClock.Controls.Add(this._tbCycleTime);
            this._grpDistributedClock.Controls.Add(this._ckbDCEnable);
            this._grpDistributedClock.Controls.Add(this._grpSync0);
            resources.ApplyResources(this._grpDistributedClock, "_grpDistributedClock");
            this._grpDistributedClock.Name = "_grpDistributedClock";
            this._grpDistributedClock.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // _cbSelectDC
            // 
            this._cbSelectDC.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cbSelectDC.FormattingEnabled = true;
            resources.ApplyResources(this._cbSelectDC, "_cbSelectDC");
            this._cbSelectDC.Name = "_cbSelectDC";
            this._cbSelectDC.SelectedIndexChanged += new System.EventHandler(this._cbSelectDC_SelectedIndexChanged);
            // 
            // _grpSync1
            // 
            this._grpSync1.Controls.Add(this._numShiftTime1);
            this._grpSync1.Controls.Add(this.label9);
            this._grpSync1.Controls.Add(this._numCycleTimeSync1);
            this._grpSync1.Controls.Add(this._cbSync1UnitCycle);
            this._grpSync1.Controls.Add(this._rbSync1UserDefined);
            this._grpSync1.Controls.Add(this._rbSync1UnitCycle);
            this._grpSync1.Controls.Add(this.label3);
            this._grpSync1.Controls.Add(this._ckbSync1);
            resources.ApplyResources(this._grpSync1, "_grpSync1");
            this._grpSync1.Name = "_grpSync1";
            this._grpSync1.TabStop = false;
            // 
            // _numShiftTime1
            // 
            resources.ApplyResources(this._numShiftTime1, "_numShiftTime1");
            this._numShiftTime1.Name = "_numShiftTime1";
            this._numShiftTime1.TextChanged += new System.EventHandler(this._tbShiftTime1_TextChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // _numCycleTimeSync1
            // 
            resources.ApplyResources(this._numCycleTimeSync1, "_numCycleTimeSync1");
            this._numCycleTimeSync1.Name = "_numCycleTimeSync1";
            this._numCycleTimeSync1.TextChanged += new System.EventHandler(this._tbCycleTimeSync1_TextChanged);
            // 
            // _cbSync1UnitCycle
            // 
            this._cbSync1UnitCycle.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cbSync1UnitCycle, "_cbSync1UnitCycle");
            this._cbSync1UnitCycle.Items.AddRange(new object[] {
            resources.GetString("_cbSync1UnitCycle.Items"),
            resources.GetString("_cbSync1UnitCycle.Items1"),
            resources.GetString("_cbSync1UnitCycle.Items2"),
            resources.GetString("_cbSync1UnitCycle.Items3"),
            resources.GetString("_cbSync1UnitCycle.Items4"),
            resources.GetString("_cbSync1UnitCycle.Items5"),
            resources.GetString("_cbSync1UnitCycle.Items6"),
            resources.GetString("_cbSync1UnitCycle.Items7"),
            resources.GetString("_cbSync1UnitCycle.Items8"),
            resources.GetString("_cbSync1UnitCycle.Items9"),
            resources.GetString("_cbSync1UnitCycle.Items10"),
            resources.GetString("_cbSync1UnitCycle.Items11"),
            resources.GetString("_cbSync1UnitCycle.Items12"),
            resources.GetString("_cbSync1UnitCycle.Items13"),
            resources.GetString("_cbSync1UnitCycle.Items14")});
            this._cbSync1UnitCycle.Name = "_cbSync1UnitCycle";
            this._cbSync1UnitCycle.SelectedIndexChanged += new System.EventHandler(this._cbSync1UnitCycle_SelectedIndexChanged);
            // 
            // _rbSync1UserDefined
            // 
            resources.ApplyResources(this._rbSync1UserDefined, "_rbSync1UserDefined");
            this._rbSync1UserDefined.Name = "_rbSync1UserDefined";
            this._rbSync1UserDefined.CheckedChanged += new System.EventHandler(this._rbSync1UserDefined_CheckedChanged);
            // 
            // _rbSync1UnitCycle
            // 
            resources.ApplyResources(this._rbSync1UnitCycle, "_rbSync1UnitCycle");
            this._rbSync1UnitCycle.Name = "_rbSync1UnitCycle";
            this._rbSync1UnitCycle.CheckedChanged += new System.EventHandler(this._rbSync1UnitCycle_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _ckbSync1
            // 
            resources.ApplyResources(this._ckbSync1, "_ckbSync1");
            this._ckbSync1.Name = "_ckbSync1";
            this._ckbSync1.CheckedChanged += new System.EventHandler(this._ckbSync1_CheckedChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // _tbCycleTime
            // 
            resources.ApplyResources(this._tbCycleTime, "_tbCycleTime");
            this._tbCycleTime.Name = "_tbCycleTime";
            this._tbCycleTime.ReadOnly = true;
            // 
            // _ckbDCEnable
            // 
            resources.ApplyResources(this._ckbDCEnable, "_ckbDCEnable");
            this._ckbDCEnable.Name = "_ckbDCEnable";
            this._ckbDCEnable.CheckedChanged += new System.EventHandler(this._ckbDCEnable_CheckedChanged);
            // 
            // _grpSync0
            // 
            this._grpSync0.Controls.Add(this._numShiftTime0);
            this._grpSync0.Controls.Add(this.label8);
            this._grpSync0.Controls.Add(this._numCycleTimeSync0);
            this._grpSync0.Controls.Add(this._cbSync0UnitCycle);
            this._grpSync0.Controls.Add(this._rbSync0UserDefined);
            this._grpSync0.Controls.Add(this._rbSync0UnitCycle);
            this._grpSync0.Controls.Add(this.label4);
            this._grpSync0.Controls.Add(this._ckBSync0);
            resources.ApplyResources(this._grpSync0, "_grpSync0");
            this._grpSync0.Name = "_grpSync0";
            this._grpSync0.TabStop = false;
            // 
            // _numShiftTime0
            // 
            resources.ApplyResources(this._numShiftTime0, "_numShiftTime0");
            this._numShiftTime0.Name = "_numShiftTime0";
            this._numShiftTime0.TextChanged += new System.EventHandler(this._tbShiftTime0_TextChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _numCycleTimeSync0
            // 
            resources.ApplyResources(this._numCycleTimeSync0, "_numCycleTimeSync0");
            this._numCycleTimeSync0.Name = "_numCycleTimeSync0";
            this._numCycleTimeSync0.TextChanged += new System.EventHandler(this._tbCycleTimeSync0_TextChanged);
            // 
            // _cbSync0UnitCycle
            // 
            this._cbSync0UnitCycle.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cbSync0UnitCycle, "_cbSync0UnitCycle");
            this._cbSync0UnitCycle.Items.AddRange(new object[] {
            resources.GetString("_cbSync0UnitCycle.Items"),
            resources.GetString("_cbSync0UnitCycle.Items1"),
            resources.GetString("_cbSync0UnitCycle.Items2"),
            resources.GetString("_cbSync0UnitCycle.Items3"),
            resources.GetString("_cbSync0UnitCycle.Items4"),
            resources.GetString("_cbSync0UnitCycle.Items5"),
            resources.GetString("_cbSync0UnitCycle.Items6"),
            resources.GetString("_cbSync0UnitCycle.Items7"),
            resources.GetString("_cbSync0UnitCycle.Items8"),
            resources.GetString("_cbSync0UnitCycle.Items9"),
            resources.GetString("_cbSync0UnitCycle.Items10"),
            resources.GetString("_cbSync0UnitCycle.Items11"),
            resources.GetString("_cbSync0UnitCycle.Items12"),
            resources.GetString("_cbSync0UnitCycle.Items13"),
            resources.GetString("_cbSync0UnitCycle.Items14")});
            this._cbSync0UnitCycle.Name = "_cbSync0UnitCycle";
            this._cbSync0UnitCycle.SelectedIndexChanged += new System.EventHandler(this._cbSync0UnitCycle_SelectedIndexChanged);
            // 
            // _rbSync0UserDefined
            // 
            resources.ApplyResources(this._rbSync0UserDefined, "_rbSync0UserDefined");
            this._rbSync0UserDefined.Name = "_rbSync0UserDefined";
            this._rbSync0UserDefined.CheckedChanged += new System.EventHandler(this._rbSync0UserDefined_CheckedChanged);
            // 
            // _rbSync0UnitCycle
            // 
            resources.ApplyResources(this._rbSync0UnitCycle, "_rbSync0UnitCycle");
            this._rbSync0UnitCycle.Name = "_rbSync0UnitCycle";
            this._rbSync0UnitCycle.CheckedChanged += new System.EventHandler(this._rbSync0UnitCycle_CheckedChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _ckBSync0
            // 
            resources.ApplyResources(this._ckBSync0, "_ckBSync0");
            this._ckBSync0.Name = "_ckBSync0";
            this._ckBSync0.CheckedChanged += new System.EventHandler(this._ckBSync0_CheckedChanged);
            // 
            // _tbSlaveState
            // 
            resources.ApplyResources(this._tbSlaveState, "_tbSlaveState");
            this._tbSlaveState.Name = "_tbSlaveState";
            this._tbSlaveState.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this._tbSlaveState);
            this.groupBox3.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // _ckbExpert
            // 
            resources.ApplyResources(this._ckbExpert, "_ckbExpert");
            this._ckbExpert.Name = "_ckbExpert";
            this._ckbExpert.CheckedChanged += new System.EventHandler(this._ckbExpert_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this._ckbExpert);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // _ckbProductID
            // 
            resources.ApplyResources(this._ckbProductID, "_ckbProductID");
            this._ckbProductID.Name = "_ckbProductID";
            this._ckbProductID.CheckedChanged += new System.EventHandler(this._ckbProductID_CheckedChanged);
            // 
            // _ckbVendorID
            // 
            resources.ApplyResources(this._ckbVendorID, "_ckbVendorID");
            this._ckbVendorID.Name = "_ckbVendorID";
            this._ckbVendorID.CheckedChanged += new System.EventHandler(this._ckbVendorID_CheckedChanged);
            // 
            // _gbStartCheck
            // 
            this._gbStartCheck.Controls.Add(this._ckbProductID);
            this._gbStartCheck.Controls.Add(this._ckbVendorID);
            resources.ApplyResources(this._gbStartCheck, "_gbStartCheck");
            this._gbStartCheck.Name = "_gbStartCheck";
            this._gbStartCheck.TabStop = false;
            // 
            // _gBTimeouts
            // 
            this._gBTimeouts.Controls.Add(this._lblms3);
            this._gBTimeouts.Controls.Add(this._lblPreop);
            this._gBTimeouts.Controls.Add(this._numPreopSafe);
            this._gBTimeouts.Controls.Add(this._lblms2);
            this._gBTimeouts.Controls.Add(this._lblInit);
            this._gBTimeouts.Controls.Add(this._numInitPreop);
            this._gBTimeouts.Controls.Add(this._lblms1);
            this._gBTimeouts.Controls.Add(this._lblSDO);
            this._gBTimeouts.Controls.Add(this._numSDOAccess);
            resources.ApplyResources(this._gBTimeouts, "_gBTimeouts");
            this._gBTimeouts.Name = "_gBTimeouts";
            this._gBTimeouts.TabStop = false;
            // 
            // _lblms3
            // 
            resources.ApplyResources(this._lblms3, "_lblms3");
            this._lblms3.Name = "_lblms3";
            // 
            // _lblPreop
            // 
            resources.ApplyResources(this._lblPreop, "_lblPreop");
            this._lblPreop.Name = "_lblPreop";
            // 
            // _numPreopSafe
            // 
            resources.ApplyResources(this._numPreopSafe, "_numPreopSafe");
            this._numPreopSafe.Name = "_numPreopSafe";
            this._numPreopSafe.ValueChanged += new System.EventHandler(this._numPreopSafe_ValueChanged);
            // 
            // _lblms2
            // 
            resources.ApplyResources(this._lblms2, "_lblms2");
            this._lblms2.Name = "_lblms2";
            // 
            // _lblInit
            // 
            resources.ApplyResources(this._lblInit, "_lblInit");
            this._lblInit.Name = "_lblInit";
            // 
            // _numInitPreop
            // 
            resources.ApplyResources(this._numInitPreop, "_numInitPreop");
            this._numInitPreop.Name = "_numInitPreop";
            this._numInitPreop.ValueChanged += new System.EventHandler(this._numInitPreop_ValueChanged);
            // 
            // _lblms1
            // 
            resources.ApplyResources(this._lblms1, "_lblms1");
            this._lblms1.Name = "_lblms1";
            // 
            // _lblSDO
            // 
            resources.ApplyResources(this._lblSDO, "_lblSDO");
            this._lblSDO.Name = "_lblSDO";
            // 
            // _numSDOAccess
            // 
            resources.ApplyResources(this._numSDOAccess, "_numSDOAccess");
            this._numSDOAccess.Name = "_numSDOAccess";
            this._numSDOAccess.ValueChanged += new System.EventHandler(this._numSDOAccess_ValueChanged);
            // 
            // _grpStationAlias
            // 
            this._grpStationAlias.Controls.Add(this._ckbStationAlias);
            this._grpStationAlias.Controls.Add(this._numStationAlias);
            resources.ApplyResources(this._grpStationAlias, "_grpStationAlias");
            this._grpStationAlias.Name = "_grpStationAlias";
            this._grpStationAlias.TabStop = false;
            // 
            // _ckbStationAlias
            // 
            resources.ApplyResources(this._ckbStationAlias, "_ckbStationAlias");
            this._ckbStationAlias.Name = "_ckbStationAlias";
            this._ckbStationAlias.UseVisualStyleBackColor = true;
            this._ckbStationAlias.CheckedChanged += new System.EventHandler(this._ckbStationAlias_CheckedChanged);
            // 
            // _numStationAlias
            // 
            resources.ApplyResources(this._numStationAlias, "_numStationAlias");
            this._numStationAlias.Name = "_numStationAlias";
            this._numStationAlias.ValueChanged += new System.EventHandler(this._numStationAlias_ValueChanged);
            // 
            // _gbCyclicUnitControl
            // 
            this._gbCyclicUnitControl.Controls.Add(this._ckbLatchUnit1);
            this._gbCyclicUnitControl.Controls.Add(this._ckbLatchUnit0);
            this._gbCyclicUnitControl.Controls.Add(this._ckbCyclicUnit);
            resources.ApplyResources(this._gbCyclicUnitControl, "_gbCyclicUnitControl");
            this._gbCyclicUnitControl.Name = "_gbCyclicUnitControl";
            this._gbCyclicUnitControl.TabStop = false;
            // 
            // _ckbLatchUnit1
            // 
            resources.ApplyResources(this._ckbLatchUnit1, "_ckbLatchUnit1");
            this._ckbLatchUnit1.Name = "_ckbLatchUnit1";
            this._ckbLatchUnit1.UseVisualStyleBackColor = true;
            this._ckbLatchUnit1.CheckedChanged += new System.EventHandler(this._ckbCyclicUnit_CheckedChanged);
            // 
            // _ckbLatchUnit0
            // 
            resources.ApplyResources(this._ckbLatchUnit0, "_ckbLatchUnit0");
            this._ckbLatchUnit0.Name = "_ckbLatchUnit0";
            this._ckbLatchUnit0.UseVisualStyleBackColor = true;
            this._ckbLatchUnit0.CheckedChanged += new System.EventHandler(this._ckbCyclicUnit_CheckedChanged);
            // 
            // _ckbCyclicUnit
            // 
            resources.ApplyResources(this._ckbCyclicUnit, "_ckbCyclicUnit");
            this._ckbCyclicUnit.Name = "_ckbCyclicUnit";
            this._ckbCyclicUnit.UseVisualStyleBackColor = true;
            this._ckbCyclicUnit.CheckedChanged += new System.EventHandler(this._ckbCyclicUnit_CheckedChanged);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this._panelExpert);
            this.panel3.Controls.Add(this._panelDiagnosis);
            this.panel3.Controls.Add(this._panelSettings);
            this.panel3.Name = "panel3";
            // 
            // _panelExpert
            // 
            this._panelExpert.Controls.Add(this._grpStationAlias);
            this._panelExpert.Controls.Add(this._gbStartCheck);
            this._panelExpert.Controls.Add(this._gbCyclicUnitControl);
            this._panelExpert.Controls.Add(this._gBTimeouts);
            resources.ApplyResources(this._panelExpert, "_panelExpert");
            this._panelExpert.Name = "_panelExpert";
            // 
            // _panelDiagnosis
            // 
            this._panelDiagnosis.Controls.Add(this.groupBox3);
            resources.ApplyResources(this._panelDiagnosis, "_panelDiagnosis");
            this._panelDiagnosis.Name = "_panelDiagnosis";
            // 
            // _panelSettings
            // 
            this._panelSettings.Controls.Add(this._grpDistributedClock);
            this._panelSettings.Controls.Add(this.groupBox5);
            this._panelSettings.Controls.Add(this.groupBox1);
            resources.ApplyResources(this._panelSettings, "_panelSettings");
            this._panelSettings.Name = "_panelSettings";
            // 
            // EthercatSlaveEditorPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel3);
            this.Name = "EthercatSlaveEditorPage";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EthercatSlaveEditorPage_Paint);
            ((System.ComponentModel.ISupportInitialize)(this._numAutoIncAdr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numETCAdr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this._grpDistributedClock.ResumeLayout(false);
            this._grpDistributedClock.PerformLayout();
            this._grpSync1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._numShiftTime1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numCycleTimeSync1)).EndInit();
            this._grpSync0.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._numShiftTime0)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numCycleTimeSync0)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this._gbStartCheck.ResumeLayout(false);
            this._gBTimeouts.ResumeLayout(false);
            this._gBTimeouts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numPreopSafe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numInitPreop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._numSDOAccess)).EndInit();
            this._grpStationAlias.ResumeLayout(false);
            this._grpStationAlias.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numStationAlias)).EndInit();
            this._gbCyclicUnitControl.ResumeLayout(false);
            this._gbCyclicUnitControl.PerformLayout();
            this.panel3.ResumeLayout(false);
            this._panelExpert.ResumeLayout(false);
            this._panelDiagnosis.ResumeLayout(false);
            this._panelSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		/// <summary>
		/// The icon for this editor pane.
		/// </summary>
		public System.Drawing.Icon Icon
		{
			get
			{
				// The page supplies no icon, so the frame receives null.
				return null;
			}
		}

		/// <summary>
		/// Editor pane's name.
		/// </summary>
		public string PageName
		{
			get
			{
                return Evsatro.CYTATRO.Strings.EtherCATSlavePageName;
			}
		}

        /// <summary>
        /// Set by the owning connector editor. Reload and ShowExpertSettings read _editor.XmlHelper
        /// without a null check, so it must be assigned before the page is reloaded.
        /// </summary>
        internal EthercatSlaveConnectorEditor Editor
        {
            get
            {
                return _editor;
            }
            set
            {
                _editor = value;
            }
        }

		/// <summary>
		/// Preparation of the parameters used to watch variables that denote the operation state
		/// of the slave.
		/// </summary>
        public void PrepareWatchParameter()
		{
			// The watch expression takes the form device name, dot, variable name; without an
			// associated device the prefix stays empty and no watch is created, although the array
			// is still sized.
			string stName = string.Empty;
			_numVars = _varname.Length;
            // The array is reallocated only when its size is wrong, so existing handles survive
            // and CreateWatchParameter can release them before it replaces them.
            if (_ovr == null || _ovr.Length != _numVars)
            {
                _ovr = new IOnlineVarRef[_numVars];
            }
            IDeviceObject device = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            if (device != null)
            {
                stName = device.MetaObject.Name + ".";
            }
            if (stName != string.Empty)
            {
				// Starts at 1, so _varname[0] is never turned into a watch.
				for (int i = 1; i < _numVars; i++)
				{
					CreateWatchParameter(stName, i);
				}
			}
		}

		/// <summary>
		/// Creates one watch for _varname[nIndex] inside the IO application of the host device. The
		/// application GUID comes from the host's driver info; when there is none, or the language
		/// model has no compile context for it, nothing is watched. Any handle already in the slot
		/// is detached and released first, so repeated calls from PrepareWatchParameter on every
		/// operating-state change don't stack event handlers.
		/// </summary>
		private void CreateWatchParameter(string stFBName, int nIndex)
		{
            Guid guid = Guid.Empty;
            IMetaObject obj = _editor.GetHost();
            
            if (obj != null)
            {
                IDeviceObject2 dev2 = obj.Object as IDeviceObject2;
                if (dev2 != null)
                {
                    guid = ((dev2.DriverInfo as IDriverInfo2).IoApplication);
                }
            }
            if (guid != Guid.Empty)
            {
                if (_ovr[nIndex] != null)
                {
                    _ovr[nIndex].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                    _ovr[nIndex].Release();
                    _ovr[nIndex] = null;
                }
                IVarRef varRef = null;
                try
                {
                    if (Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetCompileContext(guid) != null)
                    {
                        varRef = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetVarReference(guid, stFBName + _varname[nIndex]);
                        _ovr[nIndex] = Evsatro.CYTATRO.AP.Deps.OnlineMgr.CreateWatch(varRef);
                        _ovr[nIndex].Changed += new OnlineVarRefEventHandler(OnOvrChanged);
                        // Called once directly so the state box shows the current value or watch
                        // state at once instead of waiting for the first Changed event.
                        OnOvrChanged(_ovr[nIndex]);
                    }
                }
                catch
                {
                    // When the lookup or the watch creation fails, the partly built handle is
                    // detached and released and the slot is left null.
                    if (_ovr[nIndex] != null)
                    {
                        _ovr[nIndex].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                        _ovr[nIndex].Release();
                        _ovr[nIndex] = null;
                    }
                }
            }
		}

        /// <summary>
        /// Turns a watch update into the state text. Outside the Monitored state it shows the watch
        /// state in angle brackets, for example "&lt; " plus the state name plus " &gt;". Otherwise
        /// only the low four bits of the value count, and a value that is not a ushort is read as
        /// 0, which clears the box.
        /// </summary>
        private void OnOvrChanged(IOnlineVarRef varRef)
        {
            for (int j = 1; j < _numVars; j++)
            {
                if (varRef == _ovr[j])
                {
                    if (varRef.State != VarRefState.Monitored)
                    {
                        _tbSlaveState.Text = "< " + varRef.State.ToString() + " >";
                    }
                    else
                    {
                        int iVal = 0;
                        if (varRef.Value.GetType() == typeof(ushort))
                        {
                            iVal = (ushort)varRef.Value;
                        }
                        // Higher bits are dropped before the switch: 0x0012 becomes 2 and shows
                        // OperationMode_Preoperational, while 0x0010 becomes 0 and falls to the
                        // default case, which empties the box.
                        iVal &= 0x000F;
                        switch (iVal)
                        {
                            case 0x0001:
                                _tbSlaveState.Text = Evsatro.CYTATRO.Strings.OperationMode_Init;
                                break;
                            case 0x0002:
                                _tbSlaveState.Text = Evsatro.CYTATRO.Strings.OperationMode_Preoperational;
                                break;
                            case 0x0003:
                                _tbSlaveState.Text = Evsatro.CYTATRO.Strings.OperationMode_BootStrap;
                                break;
                            case 0x0004:
                                _tbSlaveState.Text = Evsatro.CYTATRO.Strings.OperationMode_SafeOperational;
                                break;
                            case 0x0008:
                                _tbSlaveState.Text = Evsatro.CYTATRO.Strings.OperationMode_Operational;
                                break;
                            default:
                                _tbSlaveState.Text = "";
                                break;
                        }
                    }
                }
            }
        }

        private void OnOperatingChange(object sender, OnlineEventArgs e)
        {            
            // Every operating-state change rebuilds the watches; CreateWatchParameter releases the
            // old handles first.
            PrepareWatchParameter();
        }

		private void OnApplicationStateChanged(object sender, OnlineEventArgs e)
		{
			// Clears the state text when the application named in the event stops; the event is
			// not filtered to this slave's application, and events for applications the online
			// manager doesn't know are ignored.
			IOnlineApplication _app = Evsatro.CYTATRO.AP.Deps.OnlineMgr.GetApplication(e.GuidObject);
			if (_app == null)
			{
				return;
			}
            if (_app.ApplicationState == ApplicationState.Stop)
            {
                _tbSlaveState.Text = string.Empty;
            }
		}

		/// <summary>
		/// Computes _iSlaveOffset from the device's object GUID and project handle, then builds the
		/// watches. Reload wraps this call in an empty catch, so a failure here skips only the
		/// offset and watch setup.
		/// </summary>
		private void SetupWatchParameters()
		{
            Guid guid = Guid.Empty;

            IDeviceObject dev = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            IMetaObject metaObj = dev.MetaObject;
            if (metaObj != null)
            {
                _iSlaveOffset = ETCHelper.CalculateAutoAddress(metaObj.ObjectGuid, metaObj.ProjectHandle);
                PrepareWatchParameter();
            }
        }

		/// <summary>
		/// Copies the connector, master and device-description settings into the controls. The
		/// numeric ranges are set first so that the value assignments below fall inside them, and
		/// _bReloadActive is then raised so the change handlers ignore the assignments until the
		/// end of the method.
		/// </summary>
		public void Reload()
        {
            // Evaluates to -65535, so the auto-increment field accepts -65535 to 0.
            _numAutoIncAdr.Minimum = unchecked((int)65535 * (int)(-1));
            _numAutoIncAdr.Maximum = 0;
            _numETCAdr.Minimum = 0;
            _numETCAdr.Maximum = 65535;
            _numCycleTimeSync0.Minimum = 0;
            // NumericUpDown holds a decimal, so the full unsigned 32-bit range fits for the Sync
            // cycle times.
            _numCycleTimeSync0.Maximum = UInt32.MaxValue;
            _numCycleTimeSync1.Minimum = 0;
            _numCycleTimeSync1.Maximum = UInt32.MaxValue;
            _numShiftTime0.Minimum = Int32.MinValue;
            _numShiftTime0.Maximum = Int32.MaxValue;
            _numShiftTime1.Minimum = Int32.MinValue;
            _numShiftTime1.Maximum = Int32.MaxValue;

            _bReloadActive = true;
			IConnector con = _ParentFrame.GetConnector(ConnectorId, false);
			if (con == null)
			{
				return;
			}
			try
			{
				SetupWatchParameters();
			}
			catch
			{
            }
            // Both factor lists are rebuilt on every reload, so the fixed items taken from the
            // resource file never stay in the drop-downs.
            _cbSync0UnitCycle.Items.Clear();
            _cbSync1UnitCycle.Items.Clear();
            IDistributedClockFactor dcFactor;
            List<IDistributedClockFactor> listSync0Factors = new List<IDistributedClockFactor>();
            List<IDistributedClockFactor> listSync1Factors = new List<IDistributedClockFactor>();
            // Fixed Sync0 factors: a positive value multiplies the master cycle and a negative
            // value divides it, so -4 is listed as "/ 4".
            listSync0Factors.Add(new IDistributedClockFactor(16, "x 16"));
            listSync0Factors.Add(new IDistributedClockFactor(10, "x 10"));
            listSync0Factors.Add(new IDistributedClockFactor(8, "x 8"));
            listSync0Factors.Add(new IDistributedClockFactor(5, "x 5"));
            listSync0Factors.Add(new IDistributedClockFactor(4, "x 4"));
            listSync0Factors.Add(new IDistributedClockFactor(3, "x 3"));
            listSync0Factors.Add(new IDistributedClockFactor(2, "x 2"));
            listSync0Factors.Add(new IDistributedClockFactor(1, "x 1"));
            listSync0Factors.Add(new IDistributedClockFactor(-16, "/ 16"));
            listSync0Factors.Add(new IDistributedClockFactor(-10, "/ 10"));
            listSync0Factors.Add(new IDistributedClockFactor(-8, "/ 8"));
            listSync0Factors.Add(new IDistributedClockFactor(-5, "/ 5"));
            listSync0Factors.Add(new IDistributedClockFactor(-4, "/ 4"));
            listSync0Factors.Add(new IDistributedClockFactor(-3, "/ 3"));
            listSync0Factors.Add(new IDistributedClockFactor(-2, "/ 2"));
            listSync0Factors.Add(new IDistributedClockFactor(-1, "/ 1"));

            // Sync1 gets the multiples x 1 through x 1024; any divisor for Sync1 can come only
            // from the device presets below.
            for (int i = 1; i <= 1024; i++ )
            {
                string fact = "x " + i.ToString();
                listSync1Factors.Add(new IDistributedClockFactor(i, fact));
            }
            // Each preset in the device description adds its Sync0 and Sync1 factors when they are
            // not listed yet. An iSync0Factor of 0 means the factor comes from
            // iCycleTimeSync0Factor, whose sign picks multiply or divide, so -2 gives "/ 2". A
            // non-zero iSync0Factor is always listed as a multiplier.
            if (_editor.XmlHelper.HasDistributedClock())
            { 
                // Kept for ShowDcComboBox and the preset selection handler; when the device has no
                // distributed clock the field is not reassigned and keeps its earlier contents.
                _dcsettings = _editor.XmlHelper.DistributedClockSettings;
                foreach (DistributedClockItem item in _dcsettings)
                {
                    String fact = string.Empty;
                    if (item.bSync0FactorSpecified)
                    {
                        if (item.iSync0Factor == 0)
                        {
                            int iFact = item.iCycleTimeSync0Factor;
                            if (iFact >= 0)
                            {
                                fact = "x " + iFact.ToString();
                            }
                            else
                            {
                                fact = "/ " + ((-1) * iFact).ToString();
                            }
                            dcFactor = new IDistributedClockFactor(iFact, fact);
                        }
                        else
                        {
                            fact = "x " + item.iSync0Factor.ToString();
                            dcFactor = new IDistributedClockFactor(item.iSync0Factor, fact);
                        }
                        if (!listSync0Factors.Contains(dcFactor))
                        {
                            listSync0Factors.Add(dcFactor);
                        }
                    }
                    if (item.bSync1FactorSpecified)
                    {
                        if (item.iSync1Factor == 0)
                        {
                            int iFact = item.iCycleTimeSync1Factor;
                            if (iFact >= 0)
                            {
                                fact = "x " + iFact.ToString();
                            }
                            else
                            {
                                fact = "/ " + ((-1) * iFact).ToString();
                            }
                            dcFactor = new IDistributedClockFactor(iFact, fact);
                        }
                        else
                        {
                            fact = "x " + item.iSync1Factor.ToString();
                            dcFactor = new IDistributedClockFactor(item.iSync1Factor, fact);
                        }
                        if (!listSync1Factors.Contains(dcFactor))
                        {
                            listSync1Factors.Add(dcFactor);
                        }
                    }
                }
                
            }
            // Sort uses the factor type's own comparison, so the drop-down order comes from that
            // comparison and not from the order of insertion.
            listSync0Factors.Sort();
            _cbSync0UnitCycle.Items.AddRange(listSync0Factors.ToArray());
            listSync1Factors.Sort();
            _cbSync1UnitCycle.Items.AddRange(listSync1Factors.ToArray());

            //setting Parameter
            IParameter para = null;
            string tempValue = string.Empty;
            // The physical address is copied as text; an empty stored value keeps whatever the
            // field already shows.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR).Value;
                if (tempValue.Length != 0)
                {
					_numETCAdr.Text = tempValue;
                }
            }
            if (con.HostParameterSet.Contains(ETCConstants.ETC_AUTOINCPARAADR))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOINCPARAADR).Value;
                if (tempValue.Length != 0)
                {
                    // The auto-increment address is stored unsigned, and the unchecked cast maps
                    // 4294967293 back to -3. Text that doesn't parse becomes 0, and a value
                    // outside -65535..0 makes the assignment throw; the empty catch ignores it.
                    UInt32 result = 0;
                    UInt32.TryParse(tempValue, out result);
					int iResult = unchecked((int)result);
                    try
					{
						_numAutoIncAdr.Value = iResult;
					}
					catch
					{ }
                }
            }
			if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_ENABLE))
			{
				tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_ENABLE).Value;
                if (tempValue.Length != 0)
                {


                    // Accepts "1" or "true" in any casing; any other text, including empty text,
                    // unchecks the box. When the parameter is absent the box keeps its current
                    // state.
                    if (tempValue == "1" || (tempValue.ToLowerInvariant() == "true"))
                    {
                        _ckbDCEnable.Checked = true;
                    }
                    else
                    {
                        _ckbDCEnable.Checked = false;
                    }
                }
                else
                {
                    _ckbDCEnable.Checked = false;
                }
			}
			// Factor strings are stored wrapped in single quotes; the quotes are stripped so the
			// fields hold the bare text that the drop-down items show. A missing Sync1 factor
			// falls back to the same default constant that Sync0 uses.
			if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR))
			{
				sSync0CycleFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR).Value;
			}
			else
			{
                sSync0CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR;
			}
			sSync0CycleFactor = sSync0CycleFactor.Replace("'", "");
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR))
            {
                sSync1CycleFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR).Value;
            }
            else
            {
                sSync1CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR;
            }
            sSync1CycleFactor = sSync1CycleFactor.Replace("'", "");
            // Shift factors are read only when they are present; otherwise the fields keep the
            // values they held before this reload.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
            {
                sSync0ShiftFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR).Value;
                sSync0ShiftFactor = sSync0ShiftFactor.Replace("'", "");
            }
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
            {
                sSync1ShiftFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR).Value;
                sSync1ShiftFactor = sSync1ShiftFactor.Replace("'", "");
            }
            // Cycle times are kept as raw strings; UpdateControlsSync0 compares and derives from
            // them, falling back to the master cycle time when a user-defined time is empty or
            // zero.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
            {
                sSync0CylceTime = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value;
            }
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
            {
				sSync1CylceTime = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value;
			}
            // Shift times are stored as unsigned 32-bit text and read back as signed, so
            // 4294966296 becomes -1000; text that doesn't parse gives 0.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTTIME))
            {
                UInt32 result = 0;
                UInt32.TryParse(con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTTIME).Value, out result);
                int iResult = unchecked((int)result);
                try
                {
                    _numShiftTime0.Value = iResult;
                }
                catch
                { }
            }
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTTIME))
			{
				UInt32 result = 0;
				UInt32.TryParse( con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTTIME).Value, out result );
				int iResult = unchecked( (int)result );
                try
                {
                    _numShiftTime1.Value = iResult;
                }
                catch
                { }
            }
			if (con.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC0))
			{
				tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC0).Value;
                if (tempValue.Length != 0)
                {


                    if (tempValue == "1" || (tempValue.ToLowerInvariant() == "true"))
                    {
                        _ckBSync0.Checked = true;
                    }
                    else
                    {
                        _ckBSync0.Checked = false;
                    }
                }
                else
                {
                    _ckBSync0.Checked = false;
                }
			}
			if (con.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC1))
			{
				tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC1).Value;
                if (tempValue.Length != 0)
                {


                    if (tempValue == "1" || (tempValue.ToLowerInvariant() == "true"))
                    {
                        _ckbSync1.Checked = true;
                    }
                    else
                    {
                        _ckbSync1.Checked = false;
                    }
                }
                else
                {
                    _ckbSync1.Checked = false;
                }
			}

            if (con.HostParameterSet.Contains(ETCConstants.ETC_EXPERTSETTINGS))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_EXPERTSETTINGS).Value;
                if (!String.IsNullOrEmpty(tempValue))
                {
                    // Only "TRUE" in any casing checks the box, which matches the "True" that the
                    // expert handler writes through bool.ToString.
                    _ckbExpert.Checked = (String.Compare(tempValue, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                }
            }

            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SETTING))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SETTING).Value;
                if (!String.IsNullOrEmpty(tempValue))
                {
                    // Index of the preset chosen last, which ShowDcComboBox prefers when several
                    // presets match; text that doesn't parse sets it to 0, because TryParse writes
                    // 0 on failure.
                    Int32.TryParse(tempValue, out _iSelectedDCSetting);
                }
            }

            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_CYCLICUNITCONTROL))
			{
				// The unit-control byte packs three flags: 0x01 for the cyclic unit box, 0x10 for
				// latch unit 0 and 0x20 for latch unit 1. A stored 49 (0x31) checks all three, 16
				// checks only latch unit 0, and text that doesn't parse clears all three.
				tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_CYCLICUNITCONTROL).Value;
				if ( !String.IsNullOrEmpty( tempValue ) )
				{
					byte byUnitControl = 0;
					byte.TryParse( tempValue, out byUnitControl );
					_ckbCyclicUnit.Checked = ( ( byUnitControl & 0x01 ) != 0 );
					_ckbLatchUnit0.Checked = ( ( byUnitControl & 0x10 ) != 0 );
					_ckbLatchUnit1.Checked = ( ( byUnitControl & 0x20 ) != 0 );
				}
			}

            IConnector conMaster = null;
            if (_editor != null)
            {
                conMaster = _editor.GetConnectorMaster();
            }
            if (conMaster != null)
            {
                para = conMaster.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_CYCLETIME);
                if (para != null)
                {
                    // The master cycle time is shown read-only; the Paint handler compares this
                    // text with the master's value to decide when to reload.
                    _tbCycleTime.Text = para.Value;
                }

                // Only bit 0 of the master's auto-config value counts: 3 turns it on and 2 leaves
                // it off.
                para = conMaster.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG);
                if (para != null)
                {
                    int iVal = 0;
                    int.TryParse(para.Value, out iVal);
                    _bAutoConfig = ((iVal & 1) != 0);
                }

                // Under auto-config both address fields are derived from the slave offset and
                // locked: offset 0 gives 1001 and 0, offset 5 gives 1006 and -5. An offset outside
                // the field ranges makes the assignment throw, and the catch leaves the field as
                // it was.
                if (_bAutoConfig)
                {
                    try
                    {
                        _numETCAdr.Enabled = false;
                        _numETCAdr.Value = _iSlaveOffset + 1001;
                        _numAutoIncAdr.Enabled = false;
                        _numAutoIncAdr.Value = -_iSlaveOffset;
                    }
                    catch
                    { }
                }
                else
                {
                    _numETCAdr.Enabled = true;
                    _numAutoIncAdr.Enabled = true;
                }
            }

            // The diagnosis panel is shown only while the editor is online; the login and logout
            // handlers keep it in step afterwards.
            if (_editor != null && _editor.IsOnline == true)
            {
                _panelDiagnosis.Visible = true;
            }
            else
            {
                _panelDiagnosis.Visible = false;
            }

            // The station alias is offered only when the device description reports a non-zero
            // alias. An existing parameter's Download flag drives both the check box and the
            // field's enabled state; without a parameter the field shows the physical address and
            // stays disabled. Reading here passes false, so no parameter is created just by
            // viewing.
            if ((int)_editor.XmlHelper.StationAlias != 0)
            {
                _numStationAlias.Minimum = 0;
                _numStationAlias.Maximum = 65535;
                ushort iVal;
                IParameter para1 = GetStationAliasParameter(false);
                if (para1 != null)
                {
                    _ckbStationAlias.Checked = para1.Download;
                    _numStationAlias.Enabled = para1.Download;
                    ushort.TryParse(para1.Value, out iVal);
                }
                else
                {
                    _numStationAlias.Enabled = false;
                    iVal = unchecked((ushort)_numETCAdr.Value);
                }
                try
                {
                    _numStationAlias.Value = iVal;
                }
                catch
                { }
            }
            else
            {
                // StationAlias unsupported
                _grpStationAlias.Enabled = false;
            }

            // Also loads the expert parameters and refreshes Sync0 and the preset selection while
            // _bReloadActive is still raised.
            ShowExpertSettings();

            _bReloadActive = false;
		}

        /// <summary>
        /// Shows or hides the expert controls according to the expert box, loads the start-check
        /// and timeout parameters, and refreshes Sync0 and the preset combo. Reload calls it with
        /// _bReloadActive raised; the expert handler calls it with the flag clear, so any value it
        /// changes there also fires its own handler, which writes the same value back.
        /// </summary>
        private void ShowExpertSettings()
        {
            _lblInit.Visible = _ckbExpert.Checked;
            _lblPreop.Visible = _ckbExpert.Checked;
            _lblSDO.Visible = _ckbExpert.Checked;
            _lblms1.Visible = _ckbExpert.Checked;
            _lblms2.Visible = _ckbExpert.Checked;
            _lblms3.Visible = _ckbExpert.Checked;
            _gbStartCheck.Visible = _ckbExpert.Checked;
            _gBTimeouts.Visible = _ckbExpert.Checked;
            _gbCyclicUnitControl.Visible = _ckbExpert.Checked;
            _grpStationAlias.Visible = _ckbExpert.Checked;

            _panelExpert.Visible = _ckbExpert.Checked;
            _ckbProductID.Visible = _ckbExpert.Checked;
            _ckbVendorID.Visible = _ckbExpert.Checked;
            _numInitPreop.Visible = _ckbExpert.Checked;
            _numPreopSafe.Visible = _ckbExpert.Checked;
            _numSDOAccess.Visible = _ckbExpert.Checked;
            // Bounds the three timeouts to 0..100000 before the stored values are assigned.
            _numInitPreop.Minimum = 0;
            _numInitPreop.Maximum = 100000;
            _numPreopSafe.Minimum = 0;
            _numPreopSafe.Maximum = 100000;
            _numSDOAccess.Minimum = 0;
            _numSDOAccess.Maximum = 100000;

            IConnector con = _ParentFrame.GetConnector(ConnectorId, false);
            string tempValue;
            if (con.HostParameterSet.Contains(ETCConstants.ETC_CHECKPRODUCTID))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_CHECKPRODUCTID).Value;
                if (!String.IsNullOrEmpty(tempValue))
                {
                    _ckbProductID.Checked = (String.Compare(tempValue, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                }
            }
            if (con.HostParameterSet.Contains(ETCConstants.ETC_CHECKVENDORID))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_CHECKVENDORID).Value;
                if (!String.IsNullOrEmpty(tempValue))
                {
                    _ckbVendorID.Checked = (String.Compare(tempValue, "TRUE", StringComparison.OrdinalIgnoreCase) == 0);
                }
            }
            // A missing timeout parameter shows a default of 1000 for SDO access, 3000 for init to
            // pre-op and 10000 for pre-op to safe-op. These defaults only fill the fields; the
            // expert handler creates the parameters from whatever the fields show at that time.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_SDOTIMEOUT))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_SDOTIMEOUT).Value;
                if (!String.IsNullOrEmpty(tempValue))
                {
                    UInt64 result = 0;
                    UInt64.TryParse(tempValue, out result);
                    _numSDOAccess.Value = result;
                }
            }
            else
            {
                _numSDOAccess.Value = 1000;
            }

            if (con.HostParameterSet.Contains(ETCConstants.ETC_INITPREOPTIMEOUT))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_INITPREOPTIMEOUT).Value;
                if (!String.IsNullOrEmpty(tempValue))
                {
                    UInt64 result = 0;
                    UInt64.TryParse(tempValue, out result);
                    _numInitPreop.Value = result;
                }
            }
            else
            {
                _numInitPreop.Value = 3000;
            }
            if (con.HostParameterSet.Contains(ETCConstants.ETC_PREOPOPTIMEOUT))
            {
                tempValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_PREOPOPTIMEOUT).Value;
                if (!String.IsNullOrEmpty(tempValue))
                {
                    UInt64 result = 0;
                    UInt64.TryParse(tempValue, out result);
                    _numPreopSafe.Value = result;
                }
            }
            else
            {
                _numPreopSafe.Value = 10000;
            }

            // The preset combo can be used only when the device describes distributed clocks;
            // ShowDcComboBox also runs again below, so the combo is filled even when it is
            // disabled.
            if (_editor.XmlHelper.HasDistributedClock())
            { 
                 _cbSelectDC.Enabled = true;
                 ShowDcComboBox();
            }
            else
            {
                _cbSelectDC.Enabled = false;
            }

            // The Sync groups and the DC enable box can be edited only in expert mode.
            _grpSync0.Enabled = _ckbExpert.Checked;
            _grpSync1.Enabled = _ckbExpert.Checked;

            _ckbDCEnable.Enabled = _ckbExpert.Checked;

            UpdateControlsSync0();
            ShowDcComboBox();
        }

        public void Save(bool bCommit)
		{
            // Writes the deferred distributed-clock settings only when committing and only after a
            // change was flagged; _bChange is cleared before any write. The DC enable and Sync0
            // enable parameters are read without a presence check, while the others are created
            // when missing.
            if (bCommit && _bChange)
			{
                _bChange = false;
                IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
				if (con != null)
				{
                    IParameter para = null;

                    if (_ckbDCEnable.Checked)
                    {
                        (con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_ENABLE)).Value = "1";
                    }
                    else
                    {
                        (con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_ENABLE)).Value = "0";
                    }
                    if (_ckBSync0.Checked)
					{
						(con.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC0)).Value = "1";
					}
					else
					{
                        (con.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC0)).Value = "0";
					}

                    // A missing Sync1 enable is created in the Distributed_Clocks section as a
                    // BOOL and set from the check box.
                    if (!con.HostParameterSet.Contains(ETCConstants.ETC_ENABLE_SYNC1))
                    {
                        para = CreateSyncParameter(con, ETCConstants.ETC_ENABLE_SYNC1, ETCConstants.ETC_NAME_DC_SYNC1_ENABLE, "std:BOOL");
                        if (para != null)
                        {
                            if (_ckbSync1.Checked)
                            {
                                para.Value = "1";
                            }
                            else
                            {
                                para.Value = "0";
                            }

                        }
                    }
                    else if (_ckbSync1.Checked)
                    {
                        (con.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC1)).Value = "1";
                    }
                    else
                    {
                        (con.HostParameterSet.GetParameter(ETCConstants.ETC_ENABLE_SYNC1)).Value = "0";
                    }
                                        
                    // Shift times are signed in the field and stored as their unsigned 32-bit
                    // image, so -1000 is written as 4294966296, which Reload turns back into
                    // -1000.
                    int iShiftTime0 = (int)_numShiftTime0.Value;
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTTIME))
                    {
                        para = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTTIME);
                    }
                    else
                    {
                        para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC0SHIFTTIME, ETCConstants.ETC_NAME_DC_SYNC0SHIFTTIME, "std:DWORD");
                    }
                    if (para != null)
                    {
                        UInt32 uiValue = unchecked((UInt32)(iShiftTime0));
                        para.Value = uiValue.ToString();
                    }

                    int iShiftTime1 = (int)_numShiftTime1.Value;
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTTIME))
                    {
                        para = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTTIME);
                    }
                    else
                    {
                        para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC1SHIFTTIME, ETCConstants.ETC_NAME_DC_SYNC1SHIFTTIME, "std:DWORD");
                    }
                    if (para != null)
                    {
                        UInt32 uiValue = unchecked((UInt32)(iShiftTime1));
                        para.Value = uiValue.ToString();
                    }

                    //Parameter for distributed clock selection
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SETTING))
                    {
                        para = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SETTING);
                    }
                    else
                    {
                        // The preset index parameter is added without a section and, when the
                        // parameter supports IParameter5, marked not to download.
                        para = con.HostParameterSet.AddParameter(ETCConstants.ETC_DC_SETTING, "DCSetting", AccessRight.None, AccessRight.None, ChannelType.None, "std:WORD");
                        if ((para != null) && (para is IParameter5))
                        {
                            ((para as IParameter5)).SetDownload(false);
                        }
                    }
                    if (para != null)
                    {
                        para.Value = _iSelectedDCSetting.ToString();
                    }
                   
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR))
                    {
                        // Cycle factors are always written wrapped in single quotes; Reload strips
                        // the quotes again.
                        con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR).Value = "\'" + sSync0CycleFactor + "\'";
                    }
                    else // Create Parameter
                    {
                        para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC0CYCLEFACTOR, ETCConstants.ETC_NAME_DC_SYNC0_FACTOR, "std:STRING");
                        if (para != null)
                        {
                            para.Value = "\'" + sSync0CycleFactor + "\'";
                        }
                    }
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR))
                    {
                        con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR).Value = "\'" + sSync1CycleFactor + "\'";
                    }
                    else // Create Parameter
                    {
                        para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC1CYCLEFACTOR, ETCConstants.ETC_NAME_DC_SYNC1_FACTOR, "std:STRING");
                        if (para != null)
                        {
                            para.Value = "\'" + sSync1CycleFactor + "\'";
                        }
                    }

                    // A shift factor is written only while one is set. When the field is empty,
                    // any stored shift factor is removed, so Reload won't bring it back. Newly
                    // created shift-factor parameters are marked not to download.
                    if (!String.IsNullOrEmpty(sSync0ShiftFactor))
                    {
                        if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
                        {
                            (con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR)).Value = "\'" + sSync0ShiftFactor + "\'";
                        }
                        else // Create Parameter
                        {
                            para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC0SHIFTFACTOR, ETCConstants.ETC_NAME_DC_SHIFT0_FACTOR, "std:STRING");
                            if (para != null)
                            {
                                if (para is IParameter5)
                                {
                                    ((para as IParameter5)).SetDownload(false);
                                }
                                para.Value = "\'" + sSync0ShiftFactor + "\'";
                            }
                        }
                    }
                    else if(con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR);
                    }
                    if (!String.IsNullOrEmpty(sSync1ShiftFactor))
                    {
                        if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
                        {
                            (con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR)).Value = "\'" + sSync1ShiftFactor + "\'";
                        }
                        else // Create Parameter
                        {
                            para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC1SHIFTFACTOR, ETCConstants.ETC_NAME_DC_SHIFT1_FACTOR, "std:STRING");
                            if (para != null)
                            {
                                if (para is IParameter5)
                                {
                                    ((para as IParameter5)).SetDownload(false);
                                }
                                para.Value = "\'" + sSync1ShiftFactor + "\'";
                            }
                        }
                    }
                    else if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
                    {
                        con.HostParameterSet.RemoveParameter(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR);
                    }
				}
			}
		}

        /// <summary>
        /// Unlike the distributed-clock settings, addresses are written to the connector at once,
        /// without waiting for Save.
        /// </summary>
        private void _tbETCAdr_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null)
            {
                con.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR).Value = _numETCAdr.Text;
            }
        }

        private void _tbAutoIncAdr_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            // Stores the negative field value as its unsigned image, so -3 is written as
            // 4294967293.
            uint uiValue = unchecked((uint)((int)_numAutoIncAdr.Value));
            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null)
            {
                con.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOINCPARAADR).Value = uiValue.ToString();
            }
        }

		public IConnectorEditorFrame ConnectorEditorFrame
		{
			get { return _ParentFrame; }

			// Assigning a frame subscribes to its ParameterChanged event; assigning null while a
			// frame is set only unsubscribes and keeps the old frame reference.
			set
			{
				if (value == null && _ParentFrame != null)
					_ParentFrame.ParameterChanged -= new ParameterChangedEventHandler(this._ehParameterChanged);
				else
				{
					_ParentFrame = value;
					_ParentFrame.ParameterChanged += new ParameterChangedEventHandler(this._ehParameterChanged);
				}
			}
		}

		public int ConnectorId
		{
			get { return _ConnectorId; }
			set { _ConnectorId = value; }
		}

		private void OnlineMgr_AfterDeviceLogin(object sender, OnlineEventArgs e)
		{
			// Reacts to any device login without checking which device, as does the logout handler
			// below.
			_panelDiagnosis.Visible = true;
		}

		private void OnlineMgr_AfterDeviceLogout(object sender, OnlineEventArgs e)
		{
			_panelDiagnosis.Visible = false;
		}

		#endregion

		#region Overridden Members

		/// <summary>
		/// Online-manager subscriptions are tied to the window handle; OnHandleDestroyed removes
		/// the same four handlers, so a recreated handle subscribes again without duplicates.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.ApplicationStateChanged += new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.OperatingStateChanged += new OperatingStateChangedEventHandler(OnOperatingChange);
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterDeviceLogin += new AfterDeviceLoginEventHandler(OnlineMgr_AfterDeviceLogin);
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterDeviceLogout += new AfterDeviceLogoutEventHandler(OnlineMgr_AfterDeviceLogout);
			base.OnHandleCreated(e);
		}
	
		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.ApplicationStateChanged -= new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.OperatingStateChanged -= new OperatingStateChangedEventHandler(OnOperatingChange);
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterDeviceLogin -= new AfterDeviceLoginEventHandler(OnlineMgr_AfterDeviceLogin);
			Evsatro.CYTATRO.AP.Deps.OnlineMgr.AfterDeviceLogout -= new AfterDeviceLogoutEventHandler(OnlineMgr_AfterDeviceLogout);
            // Releases every watch slot, including index 0, and detaches OnOvrChanged from each
            // one so the released handles no longer call into this page.
            if (_ovr != null)
            {
                for (int i = 0; i < _ovr.Length; i++)
                {
                    if (_ovr[i] != null)
                    {
                        _ovr[i].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                        _ovr[i].Release();
                        _ovr[i] = null;
                    }
                }
            }

		}

		#endregion

		#region Event Handling

		private void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			// Only raises the flag; the reload itself happens on the next paint.
			_bReload = true;
		}

        /// <summary>
        /// Reloading is driven from painting. It runs when the frame reported a parameter change,
        /// when bit 0 of the master's auto-config value differs from _bAutoConfig, or when the
        /// master cycle time text differs from the shown one. If the master changes from 4000 to
        /// 2000 while 4000 is shown, the next paint reloads and shows 2000, and later paints then
        /// find no difference.
        /// </summary>
        private void EthercatSlaveEditorPage_Paint(object sender, PaintEventArgs e)
        {
            IConnector conMaster = null;
            if (_editor != null)
            {
                conMaster = _editor.GetConnectorMaster();
            }
            if (conMaster != null)
            {
                string stValue;
                if (conMaster.HostParameterSet.Contains(ETCConstants.ETC_AUTOCONFIG))
                {
                    stValue = conMaster.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value;
                    if (stValue.Length != 0)
                    {
                        int iVal = 0;
                        int.TryParse(stValue, out iVal);
                        if (((iVal & 1) != 0) != _bAutoConfig)
                        {
                            _bReload = true;
                        }
                    }
                }
                if (conMaster.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME))
                {
                    stValue = conMaster.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_CYCLETIME).Value;
                    if ((stValue.Length != 0) && (stValue != _tbCycleTime.Text))
                    {
                        _bReload = true;
                    }
                }
            }
            if (_bReload)
            {
                Reload();
                // Cleared after Reload, so parameter changes raised during the reload itself don't
                // schedule another one.
                _bReload = false;
            }

        }
        /// <summary>
        /// Working copies of the Sync settings as strings. Cycle times are decimal text; cycle
        /// factors are bare text like "x 2" or "/ 4", where an empty string means user defined. An
        /// empty shift factor means the shift time is entered directly.
        /// </summary>
        private String sSync0CylceTime  = "";
        private String sSync0CycleFactor = "";
        private String sSync1CylceTime = "";
        private String sSync1CycleFactor = "";
        private String sSync0ShiftFactor = "";
        private String sSync1ShiftFactor = "";
        /// <summary>
        /// Guards UpdateControlsSync0 and UpdateControlsSync1 against re-entry through the change
        /// events that their own assignments raise; both methods share the flag.
        /// </summary>
        private bool _bUpdateRecursive;

        /// <summary>
        /// Derives the Sync0 cycle time from the master cycle time and the factor, shows it, and
        /// outside a reload writes it to the connector. It then applies a shift factor, if one is
        /// set, and decides which Sync0 controls are enabled.
        /// </summary>
        private void UpdateControlsSync0()
        {
            if (_bUpdateRecursive)
                return;
            _bUpdateRecursive = true;

            if (_ckbDCEnable.Checked == true)
            {
                // With no factor the user-defined option is selected, and an empty or zero stored
                // time falls back to the master cycle time.
                if (sSync0CycleFactor == "")
                {
                    _rbSync0UserDefined.Checked = true;
                    int uiVal = 0;
                    int.TryParse(sSync0CylceTime, out uiVal);
                    if ((sSync0CylceTime == "") || (uiVal == 0))
                    {
                        sSync0CylceTime = _tbCycleTime.Text;
                    }
                }
                else
                {
                    _rbSync0UnitCycle.Checked = true;
                    string[] astrExp = null;
                    // Splits at the first space into operator and number. With a master cycle of
                    // 4000, "x 2" gives 8000 and "/ 4" gives 1000; division is integer, so "/ 3"
                    // gives 1333. Any operator other than "x" divides, and a divisor of 0 leaves
                    // the time unchanged.
                    astrExp = sSync0CycleFactor.Split(new Char[] { ' ' }, 2); //split on operand and amount
                    if (astrExp != null)
                    {
                        int iCycleTime;
                        int iMulDivFactor = 0;
                        int.TryParse(_tbCycleTime.Text, out iCycleTime);
                        int.TryParse(astrExp[1], out iMulDivFactor);
                        if (astrExp[0] == "x")
                        {
                            sSync0CylceTime = (iCycleTime * iMulDivFactor).ToString();
                        }
                        else if (iMulDivFactor != 0)
                        {
                            sSync0CylceTime = (iCycleTime / iMulDivFactor).ToString();
                        }
                    }
                }
                // The connector is written only when the shown text changes, only outside a
                // reload, and only if the Sync0 cycle time parameter already exists.
                if (_numCycleTimeSync0.Text != sSync0CylceTime)
                {
                    _numCycleTimeSync0.Text = sSync0CylceTime;
                    if (!_bReloadActive)
                    {
                        IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
                        if (con != null && (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME)))
                        {
                            con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = sSync0CylceTime;
                        }
                    }
                }
                if (_rbSync0UserDefined.Checked == true && _ckbExpert.Checked == true)
                {
                    _numCycleTimeSync0.Enabled = true;

                }
                else
                {
                    _numCycleTimeSync0.Enabled = false;
                }
                _cbSync0UnitCycle.Text = sSync0CycleFactor;
            }
            else
            {
                // With DC off, the cycle time and factor are blanked and locked, but the stored
                // strings are kept for when DC is turned on again.
                _numCycleTimeSync0.Enabled = false;
                _numCycleTimeSync0.Text = "";
                _cbSync0UnitCycle.Text = "";
            }

            // A shift factor scales the shown Sync0 cycle time: with 1000 and "x 2" the shift
            // becomes 2000, and with "/ 4" it becomes 250. The shift field is then disabled,
            // because the factor now determines it.
            if (!String.IsNullOrEmpty(sSync0ShiftFactor))
            {
                string[] astrExp = null;
                astrExp = sSync0ShiftFactor.Split(new Char[] { ' ' }, 2); //split on operand and amount
                if (astrExp != null)
                {
                    int iMulDivFactor = 0;
                    int.TryParse(astrExp[1], out iMulDivFactor);
                    if (astrExp[0] == "x")
                    {
                        _numShiftTime0.Value = _numCycleTimeSync0.Value * iMulDivFactor;
                    }
                    else if (iMulDivFactor != 0)
                    {
                        _numShiftTime0.Value = _numCycleTimeSync0.Value / iMulDivFactor;
                    }
                }
            }

            _ckBSync0.Enabled = _ckbDCEnable.Checked;
            _numShiftTime0.Enabled = _ckbDCEnable.Checked && _ckBSync0.Checked && String.IsNullOrEmpty(sSync0ShiftFactor);			

            _rbSync0UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckBSync0.Checked;
            _rbSync0UserDefined.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckBSync0.Checked;
            // The factor drop-down is usable only in expert mode, with DC and Sync0 on and the
            // unit-cycle option chosen.
            _cbSync0UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckBSync0.Checked && _rbSync0UnitCycle.Checked;

            _bUpdateRecursive = false;
        }

        /// <summary>
        /// Follows the Sync0 logic for Sync1, with two differences. An "x" factor multiplies the
        /// Sync0 cycle time, while "/" divides the master cycle time: Sync0 1000 with "x 3" gives
        /// 3000, and master 4000 with "/ 2" gives 2000. Outside a reload, a missing Sync1 cycle
        /// time parameter is created.
        /// </summary>
        private void UpdateControlsSync1()
        {
            if (_bUpdateRecursive)
                return;
            _bUpdateRecursive = true;

            if (_ckbDCEnable.Checked == true)
            {
                if (sSync1CycleFactor == "")
                {
                    _rbSync1UserDefined.Checked = true;
                    int uiVal = 0;
                    int.TryParse(sSync1CylceTime, out uiVal);
                    if ((sSync1CylceTime == "") || (uiVal == 0))
                    {
                        sSync1CylceTime = _tbCycleTime.Text;
                    }
                }
                else
                {
                    _rbSync1UnitCycle.Checked = true;
                    string[] astrExp = null;
                    astrExp = sSync1CycleFactor.Split(new Char[] { ' ' }, 2); //split on operand and amount
                    if (astrExp != null)
                    {
                        int iCycleTime;
                        int iMulDivFactor = 0;
                        
                        int.TryParse(astrExp[1], out iMulDivFactor);
                        if (astrExp[0] == "x")
                        {
                            int.TryParse(sSync0CylceTime, out iCycleTime);
                            sSync1CylceTime = (iCycleTime * iMulDivFactor).ToString();
                        }
                        else if (iMulDivFactor != 0)
                        {
                            int.TryParse(_tbCycleTime.Text, out iCycleTime);
                            sSync1CylceTime = (iCycleTime / iMulDivFactor).ToString();
                        }
                    }
                }
                if (_numCycleTimeSync1.Text != sSync1CylceTime)
                {

                    _numCycleTimeSync1.Text = sSync1CylceTime;
                    if (!_bReloadActive)
                    {
                        IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
                        if (con != null && (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME)))
                        {
                            con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = sSync1CylceTime;
                        }
                        else
                        {
                            IParameter para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC1CYCLETIME, ETCConstants.ETC_NAME_DC_SYNC1CYCLETIME, "std:DWORD");
                            if (para != null)
                            {
                                para.Value = sSync1CylceTime;
                            }
                        }
                    }
                    else
                    {
                        // During a reload the connector is fetched for modification only when the
                        // stored Sync1 time actually differs from the derived one.
                        IConnector con = _ParentFrame.GetConnector(ConnectorId, false);
                        if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
                        {
                            if (con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value != sSync1CylceTime)
                            {
                                con = _ParentFrame.GetConnector(ConnectorId, true);
                                con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = sSync1CylceTime;
                            }
                        }
                    }
                }
                if (_rbSync1UserDefined.Checked == true && _ckbExpert.Checked == true)
                {
                    _numCycleTimeSync1.Enabled = true;

                }
                else
                {
                    _numCycleTimeSync1.Enabled = false;
                }
                _cbSync1UnitCycle.Text = sSync1CycleFactor;
            }
            else
            {
                _numCycleTimeSync1.Enabled = false;
                _numCycleTimeSync1.Text = "";
                _cbSync1UnitCycle.Text = "";
            }

            if (!String.IsNullOrEmpty(sSync1ShiftFactor))
            {
                string[] astrExp = null;
                astrExp = sSync1ShiftFactor.Split(new Char[] { ' ' }, 2); //split on operand and amount
                if (astrExp != null)
                {
                    int iMulDivFactor = 0;
                    int.TryParse(astrExp[1], out iMulDivFactor);
                    if (astrExp[0] == "x")
                    {
                        _numShiftTime1.Value = _numCycleTimeSync1.Value * iMulDivFactor;
                    }
                    else if (iMulDivFactor != 0)
                    {
                        _numShiftTime1.Value = _numCycleTimeSync1.Value / iMulDivFactor;
                    }
                }
            }

            _ckbSync1.Enabled = _ckbDCEnable.Checked;
            _numShiftTime1.Enabled = _ckbDCEnable.Checked && _ckbSync1.Checked && String.IsNullOrEmpty(sSync1ShiftFactor);
			

            _rbSync1UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckbSync1.Checked;
            _rbSync1UserDefined.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckbSync1.Checked;
            _cbSync1UnitCycle.Enabled = _ckbExpert.Checked && _ckbDCEnable.Checked && _ckbSync1.Checked && _rbSync1UnitCycle.Checked;

            _bUpdateRecursive = false;
        }


        /// <summary>
        /// Distributed-clock presets from the device description, filled by Reload. Combo positions
        /// in _cbSelectDC follow this list order, because the user-defined entry is always appended
        /// after the presets, and _iSelectedDCSetting indexes into this list.
        /// </summary>
        private List<DistributedClockItem> _dcsettings = new List<DistributedClockItem>();



        /// <summary>
        /// Refills the preset combo with every preset description and selects one that matches the
        /// current settings. Each match found before the preferred preset reselects the combo, so
        /// the result is the preset at _iSelectedDCSetting if it matches, and otherwise the last
        /// matching preset. When nothing matches, a user-defined entry is added and selected. Any
        /// exception leaves the combo as far as it got.
        /// </summary>
        private void ShowDcComboBox()
        {
            try
            {
                _cbSelectDC.Items.Clear();

                bool bComboSelected = false;
                bool bSettingFound = false;
                bool bPreferedSettingFound = false;
                foreach (DistributedClockItem item in _dcsettings)
                {
                    bool bFactorsCompatible = true;
                    int index = _cbSelectDC.Items.Add(item.stDescription);
                    if (!bSettingFound || !bPreferedSettingFound)
                    {
                        if (_ckBSync0.Checked)
                        {
                            String sFactor = String.Empty;
                            if (item.bSync0FactorSpecified)
                            {
                                if (item.iSync0Factor == 0)
                                {
                                    int iFact = item.iCycleTimeSync0Factor;
                                    if (iFact >= 0)
                                    {
                                        sFactor = "x " + iFact.ToString();
                                    }
                                    else
                                    {
                                        sFactor = "/ " + ((-1) * iFact).ToString();
                                    }
                                }
                                else
                                {
                                    sFactor = "x " + item.iSync0Factor.ToString();
                                }
                            }

                            // Presets without a factor carry absolute times scaled by 1000 against
                            // the controls, so a control cycle time of 1000 matches a preset value
                            // of 1000000; shift times are compared the same way.
                            int iSync0ShiftTime = (int)_numShiftTime0.Value;
                            UInt32 uiCycleTime = unchecked((UInt32)_numCycleTimeSync0.Value);
                            // Sync0 fails to match when the preset gives a factor that differs
                            // from sSync0CycleFactor or user defined is chosen, when the preset
                            // gives a fixed time that differs, or when the preset has no shift
                            // factor and its shift time differs.
                            if ((sFactor != sSync0CycleFactor || _rbSync0UserDefined.Checked) && item.bSync0FactorSpecified ||
                                !item.bSync0FactorSpecified && uiCycleTime * 1000 != item.iSync0Factor ||
								iSync0ShiftTime * 1000 != item.iShiftTimeSync0 && !item.bShiftTime0FactorSpecified)
                            {
                                bFactorsCompatible = false;
                            }
                        }
                        if (_ckbSync1.Checked)
                        {
                            String sFactor = String.Empty;
                            if (item.iSync1Factor == 0)
                            {
                                int iFactor1 = item.iCycleTimeSync1Factor;
                                if (iFactor1 >= 0)
                                {
                                    sFactor = "x " + iFactor1.ToString();
                                }
                                else
                                {
                                    sFactor = "/ " + ((-1) * iFactor1).ToString();
                                }
                            }
                            else
                            {
                                sFactor = "x " + item.iSync1Factor.ToString();
                            }

							int iSync0ShiftTime = (int)_numShiftTime1.Value;
                            UInt32 uiCycleTime = unchecked((UInt32)_numCycleTimeSync1.Value);
                            // For Sync1 a preset fixed time of 0 counts as matching any Sync1
                            // cycle time.
                            if ((sFactor != sSync1CycleFactor || _rbSync1UserDefined.Checked) && item.bSync1FactorSpecified ||
                                !item.bSync1FactorSpecified && uiCycleTime * 1000 != item.iSync1Factor && item.iSync1Factor != 0 ||
								iSync0ShiftTime * 1000 != item.iShiftTimeSync1 && !item.bShiftTime1FactorSpecified)
                            {
                                bFactorsCompatible = false;
                            }
                        }
                        // _bReloadActive is raised around the selection so
                        // _cbSelectDC_SelectedIndexChanged doesn't apply the preset again; the
                        // finally restores the caller's value even if the selection throws.
                        bool bReloadActive = _bReloadActive;
                        try
                        {
                            _bReloadActive = true;

                            if (item.bDCEnabled == _ckbDCEnable.Checked &&
                                item.bSync0Enabled == _ckBSync0.Checked &&
                                item.bSync1Enabled == _ckbSync1.Checked &&
                                bFactorsCompatible)
                            {
                                if (!bPreferedSettingFound)
                                {
                                    string userdefined = Evsatro.CYTATRO.Strings.UserDefinedDCSettings;
                                    if (_cbSelectDC.Items.Contains(userdefined))
                                    {
                                        _cbSelectDC.Items.Remove(userdefined);
                                    }
                                    _cbSelectDC.SelectedIndex = index;
                                    bSettingFound = true;
                                    bComboSelected = true;
                                }
                                if (index == _iSelectedDCSetting)
                                {
                                    bPreferedSettingFound = true;
                                }
                            }
                        }
                        finally
                        {
                            _bReloadActive = bReloadActive;
                        }
                    }
                }

                // The user-defined entry is shown when presets exist but none matched, or when the
                // enabled combo ended up with no selection.
                if ((!bSettingFound && _cbSelectDC.Items.Count > 0) ||
                    (!bComboSelected && _cbSelectDC.Enabled))
                {
                    string userdefined = Evsatro.CYTATRO.Strings.UserDefinedDCSettings;
                    if (!_cbSelectDC.Items.Contains(userdefined))
                    {
                        _cbSelectDC.Items.Add(userdefined);
                    }
                    _cbSelectDC.SelectedItem = userdefined;
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Marks the page dirty for Save and calls GetConnector with the modify flag, as the other
        /// writers do; the returned connector is not used.
        /// </summary>
        private void SetProjectChange()
        {
            _bChange = true;
            _ParentFrame.GetConnector(ConnectorId, true);
        }

		#endregion

		/// <summary>
		/// DC enable is written only by Save; here the change is flagged, Sync0 is recomputed and
		/// the presets are matched again.
		/// </summary>
		private void _ckbDCEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange();
            UpdateControlsSync0();
            ShowDcComboBox();
        }

		private void _ckBSync0_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            SetProjectChange();
            UpdateControlsSync0();
            ShowDcComboBox();
        }

		private void _rbSync0UnitCycle_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
			if ( _rbSync0UnitCycle.Checked )
			{
                // Switching to unit cycle while no factor is set picks the default Sync0 factor,
                // with its quotes stripped.
                if (sSync0CycleFactor == "")
                {
                    sSync0CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR.Replace("'", "");
                }
                _cbSync0UnitCycle.Text = sSync0CycleFactor;
				SetProjectChange();
                UpdateControlsSync0();
                ShowDcComboBox();
			}
		}

        /// <summary>
        /// Adds a read-write parameter with the given id, name and IEC type to the
        /// Distributed_Clocks section, creating the section if needed; it returns null when no
        /// section is obtained. The description string is empty.
        /// </summary>
        private IParameter CreateSyncParameter(IConnector con, long lId, string stName, string stType)
        {
            IParameterSection2 section = null;
            IParameterSet2 ps = null;
            IStringTable stringTable = null;
            try
            {
                // Errors while reading the string table are swallowed and leave it null.
                ps = (con.HostParameterSet as IParameterSet2);
                stringTable = ps.StringTable;
            }
            catch
            { 
            }


            section = SectionHelper.GetOrCreateSection(ps, null, "Distributed_Clocks");
            
 
   
            if (section != null)
            {
                IStringRef descrRef = stringTable.CreateStringRef("", "", "");
                IStringRef nameRef = stringTable.CreateStringRef("", "", stName);
  
                return ps.AddParameter(lId, nameRef, descrRef, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, stType, section);
                
            }
            return null;
        }



        private void _cbSync0UnitCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_cbSync0UnitCycle.SelectedIndex >= 0)
            {
                // Takes the chosen item text, for example "/ 2", as the new Sync0 factor, then
                // recomputes the cycle time and matches the presets again.
                sSync0CycleFactor = _cbSync0UnitCycle.Items[_cbSync0UnitCycle.SelectedIndex].ToString();
                SetProjectChange();
                UpdateControlsSync0();
                ShowDcComboBox();
            }
        }

        private void _rbSync0UserDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_rbSync0UserDefined.Checked)
            {
                // User defined clears both the cycle factor and the shift factor, so the shift
                // time can be edited directly again.
                sSync0CycleFactor = "";
                sSync0ShiftFactor = String.Empty;
                _cbSync0UnitCycle.Text = sSync0CycleFactor;
                SetProjectChange();
                UpdateControlsSync0();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// Writes the entered Sync0 time to the connector when that parameter exists and clears any
        /// error mark; exceptions are swallowed. The new time also becomes the base for the Sync1
        /// remainder check.
        /// </summary>
        private void _tbCycleTimeSync0_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            try
            {
                uint uiValue = unchecked((uint)_numCycleTimeSync0.Value);
                IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
                if (con != null)
                {
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
                    {
                        sSync0CylceTime = uiValue.ToString();
                        con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = sSync0CylceTime;
                    }
                    this.errorProvider.SetError(_numCycleTimeSync0, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pushes a new master cycle time into a slave connector: the Sync0 cycle time parameter,
        /// selected CoE SDO entries and SERCOS IDN entries. An error in any single SDO or IDN entry
        /// is ignored, and the loop goes on with the next one.
        /// </summary>
        public void UpdateSlaveData(IConnector con, int iMasterCycleTime)
        {
            int iEanterCount = 0;
            int iiEanterCount = 0;
            IConverterFromIEC conversionTool = Evsatro.CYTATRO.AP.Deps.LanguageModelMgr.GetConverterFromIEC();
            if (con == null)
                return;
            //Sync0 parameter
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
            {
                String stNewValue = iMasterCycleTime.ToString();
                con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = stNewValue;
            }

            //CoE SDO
            //get the number of CoE SDO parameters
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS))
            {
                // The count says how many SDO parameters sit at consecutive ids from the start
                // address; a missing or unparsable count skips the loop.
                String stSDOef = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS).Value;
                if (stSDOef != null && stSDOef!= "")
                {
                    Int32.TryParse(stSDOef, out iEanterCount);
                }
            } 

            
            IParameter ParaSyncMgrPeriod = null;
            for (int i = 0; i < iEanterCount; i++)
            {
                IParameter ParaSDO;
                long lParaId = ETCConstants.ETC_SDO_START_ADDRESS + i;
                ParaSDO = con.HostParameterSet.GetParameter(lParaId);
                try
                {
                    if (ParaSDO != null)
                    {
                        UInt32 ndx = 0;
                        UInt16 sndx = 0;
                        String stTest = ParaSDO.SubElements[ETCConstants.CAN_PARAMETER_SDO_INDEX].Value;
                        if (stTest != null && stTest != "")
                        {
                            ConvertHelper.ConvertToUInt32(conversionTool, stTest, out ndx);
                        }
                        stTest = ParaSDO.SubElements[ETCConstants.CAN_PARAMETER_SDO_SUBINDEX].Value;
                        if (stTest != null && stTest != "")
                        {
                            ConvertHelper.ConvertToUInt16(conversionTool, stTest, out sndx);
                        }

                        // Index 0x60C2 subindex 1 is remembered so that subindex 2, when it comes
                        // later in the list, can update it.
                        if (ndx == 0x60C2 && sndx == 1)
                        {
                            ParaSyncMgrPeriod = ParaSDO;
                        }
                        if (ndx == 0x60C2 &&
                            sndx == 2 &&
                            ParaSyncMgrPeriod != null)
                        {
                            // When subindex 2 holds "253", subindex 1 receives the master cycle
                            // time divided by 1000 with integer division: 4000 becomes 4, and 500
                            // becomes 0.
                            if (ParaSDO.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].Value == "253")
                            {
                                int iSr = iMasterCycleTime / 1000;
                                ParaSyncMgrPeriod.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].Value = iSr.ToString();

                            }
                        }
                    }

                }
                catch { }
            }

            //SERCOS
            //get the number of SERCOS IDN parameters
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS))
            {
                String stIDN = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS).Value;
                if (!String.IsNullOrEmpty(stIDN))
                {
                    Int32.TryParse(stIDN, out iiEanterCount);
                }
            } 

            for (int i = 0; i < iiEanterCount; i++)
            {
                IParameter ParaIDN;
                long lParaId = ETCConstants.ETC_IDN_START_ADDRESS + i;
                ParaIDN = con.HostParameterSet.GetParameter(lParaId);
                try
                {
                    if (ParaIDN != null)
                    {
                        UInt32 ndx = 0;
                        String stTest = ParaIDN.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_IDN].Value;
                        if (!String.IsNullOrEmpty(stTest))
                        {
                            ConvertHelper.ConvertToUInt32(conversionTool,stTest, out ndx);
                            // IDNs 1 and 2 receive the master cycle time unchanged, as decimal
                            // text.
                            if (ndx == 1 ||
                                ndx == 2)
                            {
                                ParaIDN.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_VALUE].Value = iMasterCycleTime.ToString();
                            }
                        }
                    }

                }
                catch { }
            }
        }
        
        
        /// <summary>
        /// Reads the slave's first connector and its master. When both have the cycle time
        /// parameters and the two texts differ, the slave is reopened for modification,
        /// UpdateSlaveData applies the master cycle time, and the object is stored. bError ends up
        /// false exactly when this update is needed; the comparison is textual, so "2000" and
        /// "02000" count as different.
        /// </summary>
        public void CheckData(Guid guidSlave, int nProjectHandle)
        {
            bool bError = true;
            IConnector conMaster = null;
            IMetaObject metaObj = Evsatro.CYTATRO.AP.Deps.ObjectMgr.GetObjectToRead(nProjectHandle, guidSlave);
            if (metaObj != null)
            {
                IDeviceObject dev = metaObj.Object as IDeviceObject;
                if (dev.Connectors.Count > 0)
                {
                    IConnector con = dev.Connectors[0];
                    conMaster = ETCHelper.GetConnectorMaster(guidSlave, nProjectHandle);
                    if (con != null && conMaster != null &&
                        con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME) &&
                        conMaster.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME))
                    {
                        if (conMaster.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_CYCLETIME).Value !=
                            con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value)
                        {
                            bError = false;
                        }
                    }
                }
            }
            if (!bError)
            {
                metaObj = Evsatro.CYTATRO.AP.Deps.ObjectMgr.GetObjectToModify(nProjectHandle, guidSlave);
                if (metaObj != null)
                {
                    IDeviceObject dev = metaObj.Object as IDeviceObject;
                    int nCycleTime = 0;
                    if (conMaster.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME))
                    {

                        // A master cycle time that doesn't parse is applied as 0.
                        Int32.TryParse(conMaster.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_CYCLETIME).Value, out nCycleTime);
                    }
                    UpdateSlaveData(dev.Connectors[0], nCycleTime);
                    Evsatro.CYTATRO.AP.Deps.ObjectMgr.SetObject(metaObj, true, null);
                }
            }
        }

        /// <summary>
        /// Stores the expert flag as "True" or "False", creating the parameter without a section
        /// when it is missing. It then creates any missing start-check and timeout parameters in
        /// the General section from the fields' current values, asks the frame to rebuild its pages
        /// when it supports that, and reapplies the expert view.
        /// </summary>
        private void _ckbExpert_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null)
            {
                if (con.HostParameterSet.Contains(ETCConstants.ETC_EXPERTSETTINGS))
                {
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_EXPERTSETTINGS).Value = _ckbExpert.Checked.ToString();
                }
                else
                {
                    IParameter para = con.HostParameterSet.AddParameter(ETCConstants.ETC_EXPERTSETTINGS, "EnableExpertSettings", AccessRight.None, AccessRight.None, ChannelType.None, "std:BOOL");
                    if (para != null)
                    {
                        para.Value = _ckbExpert.Checked.ToString();
                    }
                }

                IParameterSection2 section = null;
                IParameterSet2 ps = null;
                IStringTable stringTable = null;
                try
                {
                    ps = (con.HostParameterSet as IParameterSet2);
                    stringTable = ps.StringTable;
                }
                catch
                { 
                }
                section = SectionHelper.GetOrCreateSection(ps, null, "General");
                if (section != null)
                {
                    IStringRef descrRef = stringTable.CreateStringRef("", "", "");
                    if (!con.HostParameterSet.Contains(ETCConstants.ETC_CHECKPRODUCTID))
                    {
                        IStringRef nameRef = stringTable.CreateStringRef("", "", ETCConstants.ETC_DESCR_PRODUCTCODECHECK);

                        IParameter para = null;
                        para = ps.AddParameter(ETCConstants.ETC_CHECKPRODUCTID, nameRef, descrRef, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "std:BOOL", section);
                        if (para != null)
                        {
                            para.Value = _ckbProductID.Checked.ToString();
                        }
                    }
                    if (!con.HostParameterSet.Contains(ETCConstants.ETC_CHECKVENDORID))
                    {
                        IStringRef nameRef = stringTable.CreateStringRef("", "", ETCConstants.ETC_DESCR_VENDORCODECHECK);
                        IParameter para = null;
                        para = ps.AddParameter(ETCConstants.ETC_CHECKVENDORID, nameRef, descrRef, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "std:BOOL", section);
                        if (para != null)
                        {
                            para.Value = _ckbVendorID.Checked.ToString();
                        }
                    }
                    if (!con.HostParameterSet.Contains(ETCConstants.ETC_SDOTIMEOUT))
                    {
                        IStringRef nameRef = stringTable.CreateStringRef("", "", "Timeout SDO Access");
                        IParameter para = null;
                        para = ps.AddParameter(ETCConstants.ETC_SDOTIMEOUT, nameRef, descrRef, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "std:DWORD", section);
                        if (para != null)
                        {
                            para.Value = _numSDOAccess.Value.ToString();
                        }
                    }
                    if (!con.HostParameterSet.Contains(ETCConstants.ETC_INITPREOPTIMEOUT))
                    {
                        IStringRef nameRef = stringTable.CreateStringRef("", "", "Timeout Init to Preop");
                        IParameter para = null;
                        para = ps.AddParameter(ETCConstants.ETC_INITPREOPTIMEOUT, nameRef, descrRef, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "std:DWORD", section);
                        if (para != null)
                        {
                            para.Value = _numInitPreop.Value.ToString();
                        }
                    }
                    if (!con.HostParameterSet.Contains(ETCConstants.ETC_PREOPOPTIMEOUT))
                    {
                        IStringRef nameRef = stringTable.CreateStringRef("", "", "Timeout Preop to Safeop");
                        IParameter para = null;
                        para = ps.AddParameter(ETCConstants.ETC_PREOPOPTIMEOUT, nameRef, descrRef, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "std:DWORD", section);
                        if (para != null)
                        {
                            para.Value = _numPreopSafe.Value.ToString();
                        }
                    }
                }
                if (_editor != null && ConnectorEditorFrame is IParameterSetEditorFrame2)
                {
                    ((IParameterSetEditorFrame2)ConnectorEditorFrame).UpdatePages(_editor);
                }

                ShowExpertSettings();
            }
        }

        /// <summary>
        /// The start-check and timeout handlers write only when their parameter exists; until the
        /// expert box first creates the parameters, changes stay in the controls.
        /// </summary>
        private void _ckbVendorID_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null && (con.HostParameterSet.Contains(ETCConstants.ETC_CHECKVENDORID)))
            {
                con.HostParameterSet.GetParameter(ETCConstants.ETC_CHECKVENDORID).Value = _ckbVendorID.Checked.ToString();
            }

        }

        private void _ckbProductID_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null && (con.HostParameterSet.Contains(ETCConstants.ETC_CHECKPRODUCTID)))
            {
                con.HostParameterSet.GetParameter(ETCConstants.ETC_CHECKPRODUCTID).Value = _ckbProductID.Checked.ToString();
            }

        }

        private void _numSDOAccess_ValueChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null && (con.HostParameterSet.Contains(ETCConstants.ETC_SDOTIMEOUT)))
            {
                con.HostParameterSet.GetParameter(ETCConstants.ETC_SDOTIMEOUT).Value = _numSDOAccess.Value.ToString();
            }

        }

        private void _numInitPreop_ValueChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null && (con.HostParameterSet.Contains(ETCConstants.ETC_INITPREOPTIMEOUT)))
            {
                con.HostParameterSet.GetParameter(ETCConstants.ETC_INITPREOPTIMEOUT).Value = _numInitPreop.Value.ToString();
            }

        }

        private void _numPreopSafe_ValueChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
            if (con != null && (con.HostParameterSet.Contains(ETCConstants.ETC_PREOPOPTIMEOUT)))
            {
                con.HostParameterSet.GetParameter(ETCConstants.ETC_PREOPOPTIMEOUT).Value = _numPreopSafe.Value.ToString();
            }

        }

        private void _ckbSync1_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            // Sync1 enable is written only by Save; here the change is flagged and the presets are
            // matched again.
            SetProjectChange();
            ShowDcComboBox();
        }

        private void _rbSync1UnitCycle_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_rbSync1UnitCycle.Checked)
            {
                if (sSync1CycleFactor == "")
                {
                    // Uses the same default factor constant as Sync0; this handler then flags the
                    // change and matches the presets again.
                    sSync1CycleFactor = ETCConstants.ETC_DEFAULTSYNC0FACTOR.Replace("'", "");
                }
                _cbSync1UnitCycle.Text = sSync1CycleFactor;
                SetProjectChange();
                ShowDcComboBox();
            }
        }

        private void _rbSync1UserDefined_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_rbSync1UserDefined.Checked)
            {
                sSync1CycleFactor = "";
                sSync1ShiftFactor = String.Empty;
                _cbSync1UnitCycle.Text = sSync1CycleFactor;
                SetProjectChange();
                ShowDcComboBox();
            }
        }

        private void _cbSync1UnitCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (_cbSync1UnitCycle.SelectedIndex >= 0)
            {
                // Takes the chosen item text as the new Sync1 factor, flags the change and matches
                // the presets again.
                sSync1CycleFactor = _cbSync1UnitCycle.Items[_cbSync1UnitCycle.SelectedIndex].ToString();
                SetProjectChange();
                ShowDcComboBox();
            }
        }

        /// <summary>
        /// Accepts a Sync1 time only when it is non-zero and its remainder by the Sync0 time is 0
        /// or 1. With Sync0 at 1000, 3000 and 3001 pass, while 2500 leaves 500 and is marked as an
        /// error without being written. When the Sync0 text doesn't parse, the divisor is 0, the
        /// modulo throws, and the empty catch skips the write. An accepted value creates the
        /// parameter if it is missing.
        /// </summary>
        private void _tbCycleTimeSync1_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            try
            {
                uint uiValue = unchecked((uint)_numCycleTimeSync1.Value);

                uint uiValue0 = 0;
                uint.TryParse(sSync0CylceTime, out uiValue0);
                if ((uiValue % uiValue0 > 1) || (uiValue == 0))
                {
                    this.errorProvider.SetError(_numCycleTimeSync1, Evsatro.CYTATRO.Strings.Error_Value_not_allowed);
                    return;
                }
                IConnector con = _ParentFrame.GetConnector(ConnectorId, true);
                if (con != null)
                {
                    
                    if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
                    {
                        sSync1CylceTime = uiValue.ToString();
                        con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = sSync1CylceTime;
                    }
                    else
                    {
                        sSync1CylceTime = uiValue.ToString();
                        IParameter para = CreateSyncParameter(con, ETCConstants.ETC_DC_SYNC1CYCLETIME, ETCConstants.ETC_NAME_DC_SYNC1CYCLETIME, "std:DWORD");
                        if (para != null)
                        {
                            para.Value = sSync1CylceTime;
                        }
                    }

                    this.errorProvider.SetError(_numCycleTimeSync1, null);
  
                }
            }
            catch 
            { 
            }
        }




        /// <summary>
        /// Applies a preset's sync-manager PDO assignment to the connector's PDO configuration. If
        /// any sync manager in the preset lists PDOs, each PDO is first unassigned with iSm = -1. A
        /// PDO gets its expected sync manager back when its index lies in iPdo up to iPdo +
        /// iPdoOsFac - 1, or equals iPdo when iPdoOsFac is -1; iPdo 100 with factor 4 covers 100 to
        /// 103. Each PDO's sync manager and mapping are then saved.
        /// </summary>
        private void ChangeOversamplingData(DistributedClockItem dcSetting)
        {
            if (dcSetting.liSm.Count > 0 )
            {
                ArrayList arrayPDO= new ArrayList();
                LoadSavePDOData loader = new LoadSavePDOData();
                IConnector con = ConnectorEditorFrame.GetConnector(ConnectorId, true);
                loader.LoadDataFromConfig(arrayPDO, con);
                foreach (PDOITEM item in arrayPDO)
                {
                    foreach (DistributedClockSm sm in dcSetting.liSm)
                    {
                        if (sm.liSmPdo.Count > 0)
                        {
                            item.iSm = -1;
                        }
                    }
                    foreach (DistributedClockSm sm in dcSetting.liSm)
                    {
                        foreach (DistributedClockSmPdo smPdo in sm.liSmPdo)
                        {
                            unchecked {
                                if (((long)item.uiIndex >= smPdo.iPdo && (long)item.uiIndex < (smPdo.iPdo + smPdo.iPdoOsFac)) ||
                                    smPdo.iPdoOsFac == -1 && (long)item.uiIndex == smPdo.iPdo)
                                {
                                    item.iSm = item.iExpectedSm;
                                }
                            }
                        }
                    }
                    loader.SaveSMToConfig(item, con);
                    loader.SaveMappingToConfig(arrayPDO, item, con);
                }
            }
        }

        /// <summary>
        /// Index into _dcsettings of the preset applied last, or -1 before any; Reload can
        /// overwrite it from the stored parameter, and Save writes it back.
        /// </summary>
        int _iSelectedDCSetting = -1;

        /// <summary>
        /// Applies the preset whose description equals the combo text: PDO oversampling, enables,
        /// unit-control bits, factors and fixed times. Each assignment can fire its own handler,
        /// which flags the change and matches the presets again. The user-defined entry matches no
        /// preset, so choosing it only flags a change. If several presets share a description, each
        /// one is applied in turn and the last one remains.
        /// </summary>
        private void _cbSelectDC_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            int index = 0;
            foreach (DistributedClockItem item in _dcsettings)
            {
                if (item.stDescription == _cbSelectDC.Text)
                {
                    ChangeOversamplingData(item);
                    _iSelectedDCSetting = index;
                    _ckbDCEnable.Checked = item.bDCEnabled;
                    _ckBSync0.Checked = item.bSync0Enabled;
                    _ckbSync1.Checked = item.bSync1Enabled;
                    _ckbCyclicUnit.Checked = (item.byCyclicUnitControl & 0x01) != 0;
                    _ckbLatchUnit0.Checked = (item.byCyclicUnitControl & 0x10) != 0;
                    _ckbLatchUnit1.Checked = (item.byCyclicUnitControl & 0x20) != 0;
                    // Both unit-cycle options are selected first; a preset without a factor
                    // switches its Sync back to user defined below.
                    _rbSync1UnitCycle.Checked = true;
                    _rbSync0UnitCycle.Checked = true;
                    if (item.bSync0FactorSpecified)
                    {
                        if(item.iSync0Factor == 0)
                        {
                            int iFact = item.iCycleTimeSync0Factor;
                            if (iFact >= 0)
                            {
                                _cbSync0UnitCycle.Text = "x " + iFact.ToString();
                            }
                            else
                            {
                                _cbSync0UnitCycle.Text = "/ " + (-1 * iFact).ToString();
                            }
                        }
                        else
                        {
                            _cbSync0UnitCycle.Text = "x " + item.iSync0Factor.ToString();
                        }
                    }
                    else
                    {
                        _rbSync0UserDefined.Checked = true;
                        // Fixed preset times are 1000 times the field's units, so 2000000 is shown
                        // as 2000.
                        _numCycleTimeSync0.Text = (item.iSync0Factor / 1000).ToString();
                    }
                        
                    if (item.bSync1FactorSpecified)
                    {
                        if (item.iSync1Factor == 0)
                        {
                            int iFact = item.iCycleTimeSync1Factor;
                            if (iFact > 0)
                            {
                                _cbSync1UnitCycle.Text = "x " + iFact.ToString();
                            }
                            else
                            {
                                _cbSync1UnitCycle.Text = "/ " + (-1 * iFact).ToString();
                            }
                        }
                        else
                        {
                            _cbSync1UnitCycle.Text = "x " + item.iSync1Factor.ToString();
                        }
                    }
                    else
                    {
                        _rbSync1UserDefined.Checked = true;
                        _numCycleTimeSync1.Text = (item.iSync1Factor / 1000).ToString();
                    }
                    // Without a shift factor the shift time is set directly, scaled by 1000, and
                    // the factor is cleared. With a factor, only the factor string is kept and
                    // UpdateControlsSync0 computes the shift from the cycle time; a positive
                    // factor multiplies, and any other value divides, so -2 gives "/ 2".
                    if (!item.bShiftTime0FactorSpecified)
                    {
                        _numShiftTime0.Text = (item.iShiftTimeSync0 / 1000).ToString();
                        sSync0ShiftFactor = String.Empty;
                    }
					else
					{
						int iFact = item.iShiftTimeSync0Factor;
                        if (iFact > 0)
                        {
                            sSync0ShiftFactor = "x " + iFact.ToString();
                        }
                        else
                        {
                            sSync0ShiftFactor = "/ " + (-1 * iFact).ToString();
                        }
					}
                    if (!item.bShiftTime1FactorSpecified)
                    {
                        _numShiftTime1.Text = (item.iShiftTimeSync1 / 1000).ToString();
                        sSync1ShiftFactor = String.Empty;
                    }
					else
					{
						int iFact = item.iShiftTimeSync1Factor;
                        if (iFact > 0)
                        {
                            sSync1ShiftFactor = "x " + iFact.ToString();
                        }
                        else
                        {
                            sSync1ShiftFactor = "/ " + (-1 * iFact).ToString();
                        }
					}

                    UpdateControlsSync0();
                    ShowDcComboBox();
                    // Called directly to check and store the Sync1 time that the preset produced.
                    _tbCycleTimeSync1_TextChanged(sender, e);
                }

                index++;
            }
            // Runs even when no preset matched the combo text.
            SetProjectChange();
        }

        private void _tbShiftTime0_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            // The shift time is written only by Save; here the change is flagged and the presets
            // are matched again.
            SetProjectChange();
            ShowDcComboBox();
        }

		private void _tbShiftTime1_TextChanged(object sender, EventArgs e)
		{
			if ( _bReloadActive )
				return;
			SetProjectChange();
            ShowDcComboBox();
        }

        public string PageIdentifier
        {
            get { return "EthercatSlaveEditorPage"; }
        }

		/// <summary>
		/// Changes the value in connector's parameter set for slaves cyclic unit control.
		/// </summary>
		private void _ckbCyclicUnit_CheckedChanged( object sender, EventArgs e )
		{
			// The three unit-control boxes share this handler, which rebuilds the whole byte from
			// their states instead of toggling one bit. Cyclic unit and latch unit 1 checked give
			// 0x21, stored as "33"; a missing parameter is created in the Distributed_Clocks
			// section.
			if ( _bReloadActive )
				return;
			IConnector con = ConnectorEditorFrame.GetConnector( ConnectorId, true );
			if ( con != null )
			{
				IParameter parameter = null;
				if ( con.HostParameterSet.Contains( ETCConstants.ETC_DC_CYCLICUNITCONTROL ) )
				{
					parameter = con.HostParameterSet.GetParameter( ETCConstants.ETC_DC_CYCLICUNITCONTROL );
				}
				else
				{
					parameter = CreateSyncParameter( con, ETCConstants.ETC_DC_CYCLICUNITCONTROL, ETCConstants.ETC_NAME_DC_CYCLICUNITCONTROL, "std:BYTE" );
				}
				if ( parameter != null )
				{
					byte byUnitControl = 0x00;
					if ( _ckbCyclicUnit.Checked )
					{
						byUnitControl |= 0x01;
					}
					if ( _ckbLatchUnit0.Checked )
					{
						byUnitControl |= 0x10;
					}
					if ( _ckbLatchUnit1.Checked )
					{
						byUnitControl |= 0x20;
					}
					parameter.Value = byUnitControl.ToString();
				}
			}
		}

        private void _ckbStationAlias_CheckedChanged(object sender, EventArgs e)
        {
            // The alias field follows the check box even during a reload. Outside a reload the
            // check box becomes the parameter's download flag and the current alias is written,
            // with the parameter created if needed; a parameter that isn't an IParameter4 is left
            // untouched.
            _numStationAlias.Enabled = _ckbStationAlias.Checked;
            if (!_bReloadActive)
            {
                IParameter4 p = GetStationAliasParameter(true) as IParameter4;
                if (p != null)
                {
                    p.SetDownload(_ckbStationAlias.Checked);
                    p.Value = _numStationAlias.Value.ToString();
                }
            }
        }

        private void _numStationAlias_ValueChanged(object sender, EventArgs e)
        {
            if (!_bReloadActive)
            {
                IParameter p = GetStationAliasParameter(true);
                if (p != null)
                {
                    // Writes the alias as decimal text without changing the download flag,
                    // creating the parameter if it is missing.
                    p.Value = _numStationAlias.Value.ToString();
                }
            }

        }

        /// <summary>
        /// Returns the station alias parameter. When it is missing it is created in the General
        /// section only if bModify is true; otherwise the method returns null, so Reload's read
        /// with false never adds a parameter.
        /// </summary>
        private IParameter GetStationAliasParameter(bool bModify)
        {
            IConnector con = ConnectorEditorFrame.GetConnector(ConnectorId, bModify);
            if (con != null)
            {
                if (con.HostParameterSet.Contains(ETCConstants.ETC_STATIONALIAS))
                {
                    return con.HostParameterSet.GetParameter(ETCConstants.ETC_STATIONALIAS);
                }
                else if (bModify == true)
                {
                    IParameterSection2 section = null;
                    IParameterSet2 ps = null;
                    IStringTable stringTable = null;
                    try
                    {
                        ps = (con.HostParameterSet as IParameterSet2);
                        stringTable = ps.StringTable;
                    }
                    catch
                    { 
                    }
                    section = SectionHelper.GetOrCreateSection(ps, null, "General");
                    if (section != null)
                    {
                        IStringRef descrRef = stringTable.CreateStringRef("", "", "");
                        IStringRef nameRef = stringTable.CreateStringRef("", "", ETCConstants.ETC_DESCR_STATIONALIAS);
                        return ps.AddParameter(ETCConstants.ETC_STATIONALIAS, nameRef, descrRef, AccessRight.ReadWrite, AccessRight.ReadWrite, ChannelType.None, "std:WORD", section);
                    }
                }
            }
            return null;
        }

	}
}
