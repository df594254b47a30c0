/*
 * Shows and edits the per-channel settings of a four-channel analog output module, which are
 * stored as SDO parameters of an EtherCAT slave connector. Reload reads the connector's SDO or IDN
 * list through XMLFileHelper and sorts each item by its section description. Items go into one
 * value table and one enumeration-text table per channel, a table for parameters outside the
 * channel sections, and a table of type-wide min/max limits. The controls show one channel at a
 * time, and every key is a parameter Id formed as ETC_SDO_START_ADDRESS plus the channel offset
 * SDO_Offset (channel number times MAX_SDO) plus a fixed position. Switching channels writes the
 * controls back into the old channel's table before filling them from the new one. For a
 * non-Sercos slave, Save copies the controls into the tables, writes the tables into the SDO list
 * and configuration, and then maps or unmaps each channel's WORD, INT or REAL output PDO according
 * to its stored type and data format.
 */
namespace _3S.ElreVia.Ethercat
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.Utilities;
    using _3S.ElreVia.Controls;

    using Evsatro.CYTATRO;
    using _3S.ElreVia.OnlineUI;
    using _3S.ElreVia.Ethercat;

    /// <summary>
    /// Editor page for the parameters of an analog output module.
    /// </summary>
    public class AnalogOutSDOPage : System.Windows.Forms.UserControl, _3S.ElreVia.DeviceEditor.IEditorPage, _3S.ElreVia.DeviceEditor.IEditorPageAppearance
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private IDataElement _dataElement = null;
       
        /// <summary>
        /// Hidden box that mirrors SDO_Offset each time a channel is shown.
        /// </summary>
        private System.Windows.Forms.TextBox txtSdooffset;
        private const int NoofTypes = 30;
        /// <summary>
        /// Hidden box that mirrors MAX_SDO while GetValue counts channel 0 parameters.
        /// </summary>
        private System.Windows.Forms.TextBox txtmax_SDO;
        /// <summary>
        /// Distance of the shown channel's parameter Ids from ETC_SDO_START_ADDRESS, equal to the
        /// channel number times MAX_SDO. Every Fill and Update helper except
        /// UpdateComboBoxeswithPDO reads this field, so it must hold the channel's offset before
        /// they run for that channel.
        /// </summary>
        private int SDO_Offset;
        /// <summary>
        /// Number of channel 0 parameters that carry an SDO value, counted by GetValue and reset to
        /// 0 at the start of Reload. It is used as the Id stride between channels: with a count of
        /// 12, channel 2 starts at ETC_SDO_START_ADDRESS + 24.
        /// </summary>
        private int MAX_SDO;
        private System.Collections.ArrayList[] ArrayChannel = new System.Collections.ArrayList[120];
        /// <summary>
        /// Per-channel value tables, keyed by parameter Id as text, holding the SDO value as text
        /// (for enumerations, the selected item index). Only slots 0 to 3 are read as channels, and
        /// ShowSDOList creates a fresh table at each SDO list position.
        /// </summary>
        private System.Collections.Hashtable[] HashChannel_Val = new System.Collections.Hashtable[120];
        /// <summary>
        /// Per-channel enumeration texts, keyed by parameter Id as text plus "_Items", each holding
        /// an ArrayList of visible names in the order whose index the value table stores.
        /// </summary>
        private System.Collections.Hashtable[] HashChannel_Items = new System.Collections.Hashtable[120];
        /// <summary>
        /// Values of parameters whose section is not nested in another section, such as the
        /// diagnostic start address, keyed by Id as text, plus Id + "_Items" for enumeration texts.
        /// </summary>
        private System.Collections.Hashtable HashChannel_Glb = new System.Collections.Hashtable();
        /// <summary>
        /// Only slot 0 is used. It holds WORD_MIN/WORD_MAX, INT_MIN/INT_MAX and REAL_MIN/REAL_MAX
        /// taken from channel 0's range-typed parameters, and these limits serve every channel as
        /// defaults and as the check range.
        /// </summary>
        private System.Collections.Hashtable[] RangeType = new System.Collections.Hashtable[1];

		/// <summary>
		/// Frame that supplies the connectors and the device object; set through
		/// ConnectorEditorFrame, which also attaches the parameter-change handler.
		/// </summary>
		private IConnectorEditorFrame	_ParentFrame;
        private int _ConnectorId;
        private IDeviceObject _readdevice = null;

		/// <summary>
		/// Set by SetProjectChange when a control is edited; Save commits only while it is true.
		/// </summary>
		private bool	_bChanged = false;
		private EthercatSlaveConnectorEditor	_editor = null;
		/// <summary>
		/// Set by a ParameterChanged event; the next Paint runs Reload and clears it.
		/// </summary>
		private bool	_bReload = false;
		/// <summary>
		/// True while Reload runs. Control handlers check it so that filling controls from the
		/// tables is not taken as a user edit.
		/// </summary>
		private bool	_bReloadActive = false;

        /// <summary>
        /// Read from the connector's ETC_COMPLETEACCESS host parameter during Reload.
        /// </summary>
        private bool _bCompleteAccessAvailable;
        private ETCStructSyncChannel[]	_syncs = null;
		/// <summary>
		/// PDO items reloaded from configuration on each SetPDOS or ResetPDOS call.
		/// </summary>
		private ArrayList	_PDOItems	= null;
		/// <summary>
		/// Helper built on the device object in Reload; ShowSDOList and SaveSDOList read its SDO or
		/// IDN list.
		/// </summary>
		private XMLFileHelper _helper = null;
		
		private ArrayList _iOutputSync = new ArrayList();
		private ArrayList _iInputSync = new ArrayList();
		/// <summary>
		/// Reads the PDO configuration and writes sync manager assignment and mapping back for
		/// SetPDOS and ResetPDOS.
		/// </summary>
		private LoadSavePDOData _loadsave = new LoadSavePDOData();
		/// <summary>
		/// True when the editor's helper reports Sercos; the IDN list is then read instead of the
		/// SDO list, and Save writes nothing.
		/// </summary>
		private bool _bIsSercos = false;
        private TextBox txtFailSafe;
        private ComboBox cmbDataFormat;
        private Label lblFailSafe;
        private TextBox txtMaxVal;
        private Label label1;
        private TextBox txtMinVal;
        private Label label2;
        private CheckBox chkDisFailSafe;
        private TextBox txtStartAddr;
        private Label lblMin;
        private Button btnSave;
        private ComboBox cmbType;
        private GroupBox grpFailSafe;
        private GroupBox grpScaling;
        private Label lblDtFormat;
        private GroupBox GrpChannel;
        private Label lblType;
        /// <summary>
        /// Button-style radio buttons that pick the shown channel 0 to 3; each handler writes the
        /// controls back when its button is cleared and fills them when it is checked.
        /// </summary>
        private RadioButton rdbtnCh3;
        private RadioButton rdbtnCh2;
        private RadioButton rdbtnCh1;
        private RadioButton rdbtnCh0;
        
        /// <summary>
        /// Only builds the controls; the tables stay empty until Reload runs, either called
        /// directly or on the first Paint after a ParameterChanged event.
        /// </summary>
        public AnalogOutSDOPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on explicit disposal, not from the finalizer
            // path.
            if( disposing )
            {
                if (components != null) 
				{
					components.Dispose();
				}
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtSdooffset = new System.Windows.Forms.TextBox();
            this.txtmax_SDO = new System.Windows.Forms.TextBox();
            this.txtFailSafe = new System.Windows.Forms.TextBox();
            this.cmbDataFormat = new System.Windows.Forms.ComboBox();
            this.lblFailSafe = new System.Windows.Forms.Label();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkDisFailSafe = new System.Windows.Forms.CheckBox();
            this.txtStartAddr = new System.Windows.Forms.TextBox();
            this.lblMin = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.grpFailSafe = new System.Windows.Forms.GroupBox();
            this.grpScaling = new System.Windows.Forms.GroupBox();
            this.lblDtFormat = new System.Windows.Forms.Label();
            this.GrpChannel = new System.Windows.Forms.GroupBox();
            this.lblType = new System.Windows.Forms.Label();
            this.rdbtnCh3 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh2 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh1 = new System.Windows.Forms.RadioButton();
            this.rdbtnCh0 = new System.Windows.Forms.RadioButton();
            this.grpFailSafe.SuspendLayout();
            this.grpScaling.SuspendLayout();
            this.GrpChannel.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSdooffset
            // 
            this.txtSdooffset.Location = new System.Drawing.Point(119, 266);
            this.txtSdooffset.Name = "txtSdooffset";
            this.txtSdooffset.Size = new System.Drawing.Size(93, 20);
            this.txtSdooffset.TabIndex = 21;
            this.txtSdooffset.Visible = false;
            // 
            // txtmax_SDO
            // 
            this.txtmax_SDO.Location = new System.Drawing.Point(119, 229);
            this.txtmax_SDO.Name = "txtmax_SDO";
            this.txtmax_SDO.Size = new System.Drawing.Size(93, 20);
            this.txtmax_SDO.TabIndex = 20;
            this.txtmax_SDO.Visible = false;
            // 
            // txtFailSafe
            // 
            this.txtFailSafe.Location = new System.Drawing.Point(163, 77);
            this.txtFailSafe.Name = "txtFailSafe";
            this.txtFailSafe.Size = new System.Drawing.Size(93, 20);
            this.txtFailSafe.TabIndex = 19;
            this.txtFailSafe.Validating += new System.ComponentModel.CancelEventHandler(this.txtFailSafe_Validating);
            // 
            // cmbDataFormat
            // 
            this.cmbDataFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataFormat.FormattingEnabled = true;
            this.cmbDataFormat.Location = new System.Drawing.Point(174, 105);
            this.cmbDataFormat.Name = "cmbDataFormat";
            this.cmbDataFormat.Size = new System.Drawing.Size(137, 21);
            this.cmbDataFormat.TabIndex = 11;
            this.cmbDataFormat.SelectedIndexChanged += new System.EventHandler(this.cmbDataFormat_SelectedIndexChanged);
            // 
            // lblFailSafe
            // 
            this.lblFailSafe.AutoSize = true;
            this.lblFailSafe.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblFailSafe.Location = new System.Drawing.Point(34, 80);
            this.lblFailSafe.Name = "lblFailSafe";
            this.lblFailSafe.Size = new System.Drawing.Size(110, 13);
            this.lblFailSafe.TabIndex = 2;
            this.lblFailSafe.Text = "Fail-Safe Ouput Value";
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(111, 83);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.Size = new System.Drawing.Size(93, 20);
            this.txtMaxVal.TabIndex = 18;
            this.txtMaxVal.Validating += new System.ComponentModel.CancelEventHandler(this.txtMaxVal_Validating);
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(26, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 30);
            this.label1.TabIndex = 15;
            this.label1.Text = "%Q Start Address of Module Diagnostic Area";
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(111, 39);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.Size = new System.Drawing.Size(93, 20);
            this.txtMinVal.TabIndex = 17;
            this.txtMinVal.Validating += new System.ComponentModel.CancelEventHandler(this.txtMinVal_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(22, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Max Value";
            // 
            // chkDisFailSafe
            // 
            this.chkDisFailSafe.AutoSize = true;
            this.chkDisFailSafe.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkDisFailSafe.Location = new System.Drawing.Point(78, 33);
            this.chkDisFailSafe.Name = "chkDisFailSafe";
            this.chkDisFailSafe.Size = new System.Drawing.Size(133, 17);
            this.chkDisFailSafe.TabIndex = 17;
            this.chkDisFailSafe.Text = "Enable Fail-Safe Value";
            this.chkDisFailSafe.UseVisualStyleBackColor = true;
            this.chkDisFailSafe.CheckedChanged += new System.EventHandler(this.chkDisFailSafe_CheckedChanged);
            // 
            // txtStartAddr
            // 
            this.txtStartAddr.Location = new System.Drawing.Point(173, 10);
            this.txtStartAddr.Name = "txtStartAddr";
            this.txtStartAddr.Size = new System.Drawing.Size(111, 20);
            this.txtStartAddr.TabIndex = 12;
            this.txtStartAddr.Validating += new System.ComponentModel.CancelEventHandler(this.txtStartAddr_Validating);
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMin.Location = new System.Drawing.Point(22, 42);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(54, 13);
            this.lblMin.TabIndex = 0;
            this.lblMin.Text = "Min Value";
            // 
            // btnSave
            // 
            this.btnSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSave.Location = new System.Drawing.Point(592, 510);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 25);
            this.btnSave.TabIndex = 17;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Visible = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(174, 70);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(137, 21);
            this.cmbType.TabIndex = 10;
            this.cmbType.SelectedIndexChanged += new System.EventHandler(this.cmbType_SelectedIndexChanged);
            // 
            // grpFailSafe
            // 
            this.grpFailSafe.Controls.Add(this.txtFailSafe);
            this.grpFailSafe.Controls.Add(this.lblFailSafe);
            this.grpFailSafe.Controls.Add(this.chkDisFailSafe);
            this.grpFailSafe.Location = new System.Drawing.Point(353, 253);
            this.grpFailSafe.Name = "grpFailSafe";
            this.grpFailSafe.Size = new System.Drawing.Size(280, 169);
            this.grpFailSafe.TabIndex = 14;
            this.grpFailSafe.TabStop = false;
            this.grpFailSafe.Text = "Fail-Safe Configuration";
            // 
            // grpScaling
            // 
            this.grpScaling.Controls.Add(this.txtMaxVal);
            this.grpScaling.Controls.Add(this.txtMinVal);
            this.grpScaling.Controls.Add(this.label2);
            this.grpScaling.Controls.Add(this.lblMin);
            this.grpScaling.Location = new System.Drawing.Point(374, 70);
            this.grpScaling.Name = "grpScaling";
            this.grpScaling.Size = new System.Drawing.Size(223, 130);
            this.grpScaling.TabIndex = 13;
            this.grpScaling.TabStop = false;
            this.grpScaling.Text = "Scaling";
            // 
            // lblDtFormat
            // 
            this.lblDtFormat.AutoSize = true;
            this.lblDtFormat.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDtFormat.Location = new System.Drawing.Point(21, 108);
            this.lblDtFormat.Name = "lblDtFormat";
            this.lblDtFormat.Size = new System.Drawing.Size(65, 13);
            this.lblDtFormat.TabIndex = 9;
            this.lblDtFormat.Text = "Data Format";
            // 
            // GrpChannel
            // 
            this.GrpChannel.Controls.Add(this.txtSdooffset);
            this.GrpChannel.Controls.Add(this.txtmax_SDO);
            this.GrpChannel.Controls.Add(this.cmbDataFormat);
            this.GrpChannel.Controls.Add(this.cmbType);
            this.GrpChannel.Controls.Add(this.grpFailSafe);
            this.GrpChannel.Controls.Add(this.grpScaling);
            this.GrpChannel.Controls.Add(this.lblDtFormat);
            this.GrpChannel.Controls.Add(this.lblType);
            this.GrpChannel.Controls.Add(this.rdbtnCh3);
            this.GrpChannel.Controls.Add(this.rdbtnCh2);
            this.GrpChannel.Controls.Add(this.rdbtnCh1);
            this.GrpChannel.Controls.Add(this.rdbtnCh0);
            this.GrpChannel.Location = new System.Drawing.Point(24, 53);
            this.GrpChannel.Name = "GrpChannel";
            this.GrpChannel.Size = new System.Drawing.Size(668, 441);
            this.GrpChannel.TabIndex = 13;
            this.GrpChannel.TabStop = false;
            this.GrpChannel.Text = "Channels";
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblType.Location = new System.Drawing.Point(21, 73);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(31, 13);
            this.lblType.TabIndex = 8;
            this.lblType.Text = "Type";
            // 
            // rdbtnCh3
            // 
            this.rdbtnCh3.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtnCh3.AutoSize = true;
            this.rdbtnCh3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdbtnCh3.Location = new System.Drawing.Point(102, 25);
            this.rdbtnCh3.Name = "rdbtnCh3";
            this.rdbtnCh3.Size = new System.Drawing.Size(23, 23);
            this.rdbtnCh3.TabIndex = 5;
            this.rdbtnCh3.TabStop = true;
            this.rdbtnCh3.Text = "3";
            this.rdbtnCh3.UseVisualStyleBackColor = true;
            this.rdbtnCh3.CheckedChanged += new System.EventHandler(this.rdbtnCh3_CheckedChanged);
            // 
            // rdbtnCh2
            // 
            this.rdbtnCh2.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtnCh2.AutoSize = true;
            this.rdbtnCh2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdbtnCh2.Location = new System.Drawing.Point(73, 25);
            this.rdbtnCh2.Name = "rdbtnCh2";
            this.rdbtnCh2.Size = new System.Drawing.Size(23, 23);
            this.rdbtnCh2.TabIndex = 4;
            this.rdbtnCh2.TabStop = true;
            this.rdbtnCh2.Text = "2";
            this.rdbtnCh2.UseVisualStyleBackColor = true;
            this.rdbtnCh2.CheckedChanged += new System.EventHandler(this.rdbtnCh2_CheckedChanged);
            // 
            // rdbtnCh1
            // 
            this.rdbtnCh1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtnCh1.AutoSize = true;
            this.rdbtnCh1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdbtnCh1.Location = new System.Drawing.Point(44, 25);
            this.rdbtnCh1.Name = "rdbtnCh1";
            this.rdbtnCh1.Size = new System.Drawing.Size(23, 23);
            this.rdbtnCh1.TabIndex = 3;
            this.rdbtnCh1.TabStop = true;
            this.rdbtnCh1.Text = "1";
            this.rdbtnCh1.UseVisualStyleBackColor = true;
            this.rdbtnCh1.CheckedChanged += new System.EventHandler(this.rdbtnCh1_CheckedChanged);
            // 
            // rdbtnCh0
            // 
            this.rdbtnCh0.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtnCh0.AutoSize = true;
            this.rdbtnCh0.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdbtnCh0.Location = new System.Drawing.Point(15, 25);
            this.rdbtnCh0.Name = "rdbtnCh0";
            this.rdbtnCh0.Size = new System.Drawing.Size(23, 23);
            this.rdbtnCh0.TabIndex = 2;
            this.rdbtnCh0.TabStop = true;
            this.rdbtnCh0.Text = "0";
            this.rdbtnCh0.UseVisualStyleBackColor = true;
            this.rdbtnCh0.CheckedChanged += new System.EventHandler(this.rdbtnCh0_CheckedChanged);
            // 
            // AnalogOutSDOPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(630, 150);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtStartAddr);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.GrpChannel);
            this.Name = "AnalogOutSDOPage";
            this.Size = new System.Drawing.Size(721, 556);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AnalogSDOPage_Paint);
            this.grpFailSafe.ResumeLayout(false);
            this.grpFailSafe.PerformLayout();
            this.grpScaling.ResumeLayout(false);
            this.grpScaling.PerformLayout();
            this.GrpChannel.ResumeLayout(false);
            this.GrpChannel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		#region IEditorPage Members

		/// <summary>
		/// The page itself is the control the frame hosts.
		/// </summary>
		public Control Control
		{
			get { return this; }
		}

		public System.Drawing.Icon Icon
		{
			get { return null; }
		}

		public string PageName
		{
			// Fixed caption and identifier of this page.
			get { return "Analog Parameters"; }
		}

		public string PageIdentifier
		{
			get { return "AnaOutSDOEditorPage"; }
		}
		#endregion

		#region Own Properties for Switch In Page

		/// <summary>
		/// Slave connector editor whose XmlHelper Reload uses to detect Sercos and to build the
		/// object directory; Reload dereferences it, so it must be set before the first reload.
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
		/// editor frame holding this page
		/// </summary>
		public IConnectorEditorFrame ConnectorEditorFrame
		{
			get
			{
				return _ParentFrame;
			}
			// Passing null detaches the handler from the current frame; any other value becomes
			// the frame and gets the handler attached.
			set
			{
				if (value == null && _ParentFrame != null)
				{
					_ParentFrame.ParameterChanged -= _ehParameterChanged;
				}
				else
				{
					_ParentFrame = value;
					_ParentFrame.ParameterChanged += _ehParameterChanged;
				}
			}
		}
		
		

		/// <summary>
		/// id of connector associated with this page
		/// </summary>
		public int ConnectorId
		{
			get { return _ConnectorId; }
			set { _ConnectorId = value; }
		}

		/// <summary>
		/// event handler for changes of parameters
		/// </summary>
		/// <param name="sender">who has sent the event</param>
		/// <param name="e">additional information about the event</param>
		private void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
		{
			// Only flags the change; the tables and controls are rebuilt by Reload on the next
			// Paint, so several events in a row cost one reload.
			_bReload = true;
		}
		/// <summary> 
		/// Read the given SDO item into the channel and global tables
		/// </summary>
		public void GetValue(SDOITEM item)
		{
            // Items without a section are ignored. A section that has a parent section is matched
            // against the four channel descriptions; any other section counts as global.
            if (item.parameter.Section != null)
            {
                SectionNode node = null;
                if (node == null)
                {
                    // The node is built only to read the section's parent and description.
                    node = new SectionNode(null, item.parameter.Section);
                    if (node.Section.Section != null)
                    {    
                      string sec=node.Section.Description;
                      // Only descriptions equal to "Analog Output Channel k Configuration" with k
                      // from 0 to 3 are stored; a nested section with any other description is
                      // dropped.
                      for (int k = 0;  k<4; k++)
                      {
                           if (sec == "Analog Output Channel " + k + " Configuration")
                           {
                               try
                               {
                                   if (item != null)
                                   {
                                       // Only parameters with an SDO value sub-element are stored,
                                       // keyed by their Id.
                                       if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                       {
                                           IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                           // Enumerations use the indexer, so reading the same Id
                                           // again overwrites value and texts. Other values use
                                           // Add, which throws on a duplicate Id; the catch below
                                           // shows the message and the rest of this item is
                                           // skipped.
                                           if (de.IsEnumeration && de is IEnumerationDataElement)
                                           {
                                               IEnumerationDataElement en = de as IEnumerationDataElement;
                                               ArrayList templtems = new ArrayList();
                                               for (Int32 i = 0; i < en.EnumerationValues.Length; ++i)
                                                   templtems.Add(en.EnumerationValues[i].VisibleName);
                                               HashChannel_Val[k][item.parameter.Id.ToString()] = item.sValue;
                                               HashChannel_Items[k][item.parameter.Id.ToString() + "_Items"] = templtems;
                                           }
                                           else
                                               HashChannel_Val[k].Add(item.parameter.Id.ToString(), item.sValue);
                                           // Only channel 0 items are counted, so the stride
                                           // equals the number of stored channel 0 parameters, and
                                           // the offset scheme relies on every channel having that
                                           // same count.
                                           if (k == 0)
                                               MAX_SDO++;
                                           txtmax_SDO.Text = MAX_SDO.ToString();
                                       }

                                       if (item.htEnumTexts != null && item.htEnumTexts.Count > 0)
                                       {
                                           try
                                           {
                                               int iVal = 0;
                                               int.TryParse(item.sValue, out iVal);

                                               int ipos = 0;
                                               foreach (DictionaryEntry entry in item.htEnumTexts)
                                               {
                                                   if ((int)entry.Key == iVal)
                                                   {
                                                       break;
                                                   }
                                                   ipos++;
                                               }
                                           }
                                           catch
                                           {
                                           }
                                       }
                                       if (item.sDataType.ToLowerInvariant().Contains("real"))
                                       {
                                       }
                                       if (item.sDataType == "")
                                       {
                                           byte iBitSize = (byte)item.uiSize;
                                       }
                                       if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                       {
                                           IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                           long longMinHexValue = Int64.MinValue, longMaxHexValue = Int64.MaxValue, longMinDEValue = Int64.MinValue, longMaxDEValue = Int64.MaxValue;
                                           float floatMinHexValue = float.MinValue, floatMaxHexValue = float.MaxValue;
                                           // Limits are parsed by base type: REAL into the float
                                           // pair, DINT into the DE pair, UDINT into the Hex pair.
                                           // A failed TryParse leaves 0, and a pair whose type
                                           // does not match keeps its extreme defaults.
                                           if (de.IsRangeType)
                                           {
                                               if (de.BaseType == "REAL")
                                               {
                                                   float.TryParse(de.MinValue, out floatMinHexValue);
                                                   float.TryParse(de.MaxValue, out floatMaxHexValue);
                                               }
                                               if (de.BaseType == "DINT")
                                               {
                                                   long.TryParse(de.MinValue, out longMinDEValue);
                                                   long.TryParse(de.MaxValue, out longMaxDEValue);
                                               }
                                               if (de.BaseType == "UDINT")
                                               {
                                                   long.TryParse(de.MinValue, out longMinHexValue);
                                                   long.TryParse(de.MaxValue, out longMaxHexValue);
                                               }
                                               // Limits come from channel 0 only. Position 2 gives
                                               // the WORD pair from its UDINT range, position 4 the
                                               // INT pair from its DINT range, and position 6 the
                                               // REAL pair. Add throws on an existing key, which is
                                               // why ShowSDOList recreates RangeType[0] on each
                                               // reload.
                                               if (k == 0)
                                               {
                                                   if (item.parameter.Id == ETCConstants.ETC_SDO_START_ADDRESS + 2)
                                                   {
                                                       RangeType[k].Add("WORD_MIN", longMinHexValue);
                                                       RangeType[k].Add("WORD_MAX", longMaxHexValue);
                                                   }
                                                   if (item.parameter.Id == ETCConstants.ETC_SDO_START_ADDRESS + 4)
                                                   {
                                                       RangeType[k].Add("INT_MIN", longMinDEValue);
                                                       RangeType[k].Add("INT_MAX", longMaxDEValue);
                                                   }
                                                   if (item.parameter.Id == ETCConstants.ETC_SDO_START_ADDRESS + 6)
                                                   {
                                                       RangeType[k].Add("REAL_MIN", floatMinHexValue);
                                                       RangeType[k].Add("REAL_MAX", floatMaxHexValue);
                                                   }
                                               }
                                           }
                                       }
                                   }
                                   if (_dataElement != null && (_dataElement as IDataElement2).HasBaseType && _dataElement.GetBitSize() == 1)
                                   {
                                       ArrayList lst = new ArrayList();
                                       lst.Add("FALSE");
                                       lst.Add("TRUE");

                                       bool v;
                                       Boolean.TryParse(_dataElement.Value, out v);
                                   }
                               }
                               catch (Exception ex)
                               {
                                   // A failure while storing this item is shown to the user, and
                                   // reading goes on with the next item.
                                   MessageBox.Show(ex.Message);
                               }
                           }
                      
                      }
                    }
                    else
                    {
                        // Global parameters: enumeration values with their texts go into
                        // HashChannel_Glb, and so does any item whose data type contains "dword";
                        // other global items are not kept.
                        if (item != null)
                        {
                            if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                            {
                                IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                if (de.IsEnumeration && de is IEnumerationDataElement)
                                {
                                    IEnumerationDataElement en = de as IEnumerationDataElement;
                                    ArrayList templtems = new ArrayList();
                                    for (Int32 i = 0; i < en.EnumerationValues.Length; ++i)
                                        templtems.Add(en.EnumerationValues[i].VisibleName);
                                    HashChannel_Glb[item.parameter.Id.ToString()] = item.sValue;
                                    HashChannel_Glb[item.parameter.Id.ToString() + "_Items"] = templtems;
                                }
                            }

                            if (item.htEnumTexts != null && item.htEnumTexts.Count > 0)
                            {
                                try
                                {
                                    int iVal = 0;
                                    int.TryParse(item.sValue, out iVal);

                                    int ipos = 0;
                                    foreach (DictionaryEntry entry in item.htEnumTexts)
                                    {
                                        if ((int)entry.Key == iVal)
                                        {
                                            break;
                                        }
                                        ipos++;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            if (item.sDataType.ToLowerInvariant().Contains("real"))
                            {
                            }
                            if (item.sDataType.ToLowerInvariant().Contains("dword"))
                            {
                                HashChannel_Glb[item.parameter.Id.ToString()] = item.sValue;
                            }
                            long lmax_sdo = Int64.MaxValue, lmin_sdo = Int64.MinValue;
                            if (item.sDataType == "")
                            {
                                byte iBitSize = (byte)item.uiSize;

                                lmax_sdo = (1L << iBitSize) - 1;
                                lmin_sdo = -(1L << (iBitSize - 1));
                            }

                            if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                            {
                                IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                if (de.IsRangeType)
                                {
                                    Int64.TryParse(de.MinValue, out lmin_sdo);
                                    Int64.TryParse(de.MaxValue, out lmax_sdo);

                                }
                            }
                        }
                        if (_dataElement != null && (_dataElement as IDataElement2).HasBaseType && _dataElement.GetBitSize() == 1)
                        {
                            ArrayList lst = new ArrayList();
                            lst.Add("FALSE");
                            lst.Add("TRUE");

                            bool v;
                            Boolean.TryParse(_dataElement.Value, out v);
                        }                        
                    }
                }
            }
		}

		/// <summary>
		/// Save all values to the SDO list
		/// </summary>
		private void SaveSDOList(ArrayList sdoList)
		{
			// The target list is emptied and then refilled, in order, with the items of _helper's
			// list after SetValue has copied the table values into them. With no helper, the list
			// stays empty.
			sdoList.Clear();

			if (_helper != null)
			{
                ArrayList compactList;
                // Sercos slaves use the IDN list and others the SDO list, the same choice that
                // ShowSDOList makes.
                if (_helper.HasSercos())
                    compactList = _helper.GetIDNList;
                else
                    compactList = _helper.GetSDOList;
				
				// Object directory from the device description. Each item takes the enumeration
				// texts of the directory entry with the same index and sub-index, and the last
				// match wins.
				ArrayList hashResults = _helper.CreateObjectDirectoryFromXML();
				if (compactList != null)
				{
					for (Int32 i = 0; i < compactList.Count; ++i)
					{
						SDOITEM a = (SDOITEM)compactList[i];
						if (hashResults != null)
						{
							foreach (Object o in hashResults)
							{
								ArrayList hashArray = (ArrayList) o;

                                foreach (SDOITEM item in hashArray)
                                {
                                    if (a.uiIndex == item.uiIndex && a.usSubIndex == item.usSubIndex)
                                    {
                                        if (item.htEnumTexts != null && item.htEnumTexts.Count > 0)
                                        {
                                            a.htEnumTexts = item.htEnumTexts;
                                        }
                                    }
                                }
							}
						}
						SetValue(a);
						sdoList.Add(a);
					}
				}
			}
		}

        /// <summary>
        /// Get the corresponding hashtable key in the hashtable
        /// </summary>
        /// <param name="hashTable">hashtable</param>
        /// <param name="key">key whose corresponding value</param>
        /// <returns>returns the corresponding hashtable key in the hashtable</returns>
        public object GetCorrKeyValue(object key, System.Collections.Hashtable hashTable)
        {
            // Linear search that compares keys by their text, so an integer key and its string
            // form match; returns null when nothing matches.
            IDictionaryEnumerator enumerator = hashTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Key.ToString() == key.ToString())
                {
                    return enumerator.Value;
                }
            }
            return null;
        }

		/// <summary> 
		/// Set the values from the tables to the SDO item
		/// </summary>
		/// <param name="item">SDO item</param>
		private void SetValue(SDOITEM item)
		{
            // Finds the item's table the same way GetValue does and copies the stored value back
            // into sValue.
            if (item.parameter.Section != null)
            {
                SectionNode node = null;
                if (node == null)
                {
                    node = new SectionNode(null, item.parameter.Section);
                    if (node.Section.Section != null)
                    {
                        string sec = node.Section.Description;
                        for (int k = 0; k < 4; k++)
                        {
                            if (sec == "Analog Output Channel " + k + " Configuration")
                            {
                                try
                                {
                                    if (item != null)
                                    {
                                        if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                        {
                                            IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                            if (de.IsEnumeration && de is IEnumerationDataElement)
                                            {
                                                // The value comes from the channel table in both
                                                // branches. GetCorrKeyValue returns null for a
                                                // missing Id, and the ToString call then throws into
                                                // the catch below, which shows the message.
                                                item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), HashChannel_Val[k]).ToString();
                                            }
                                            else
                                                item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), HashChannel_Val[k]).ToString();
                                            // Items with an SDO value are finished here.
                                            return;
                                        }
                                        if (item.htEnumTexts != null && item.htEnumTexts.Count > 0)
                                        {
                                            try
                                            {
                                                int iVal = 0;
                                                int.TryParse(item.sValue, out iVal);

                                                int ipos = 0;
                                                foreach (DictionaryEntry entry in item.htEnumTexts)
                                                {
                                                    if ((int)entry.Key == iVal)
                                                    {
                                                        break;
                                                    }
                                                    ipos++;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        if (item.sDataType.ToLowerInvariant().Contains("real"))
                                        {
                                        }
                                        long lmax_sdo = Int64.MaxValue, lmin_sdo = Int64.MinValue;
                                        if (item.sDataType == "")
                                        {
                                            byte iBitSize = (byte)item.uiSize;
                                            lmax_sdo = (1L << iBitSize) - 1;
                                            lmin_sdo = -(1L << (iBitSize - 1));
                                        }
                                        if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                        {
                                            IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                            if (de.IsRangeType)
                                            {
                                                Int64.TryParse(de.MinValue, out lmin_sdo);
                                                Int64.TryParse(de.MaxValue, out lmax_sdo);
                                            }
                                        }
                                        if (_dataElement != null && (_dataElement as IDataElement2).HasBaseType)
                                        {
                                            if (_dataElement.GetBitSize() == 1)
                                            {
                                                ArrayList lst = new ArrayList();
                                                lst.Add("FALSE");
                                                lst.Add("TRUE");

                                                bool v;
                                                Boolean.TryParse(_dataElement.Value, out v);
                                            }
                                            else
                                            {
                                                lmax_sdo = Int64.MaxValue;
                                                lmin_sdo = Int64.MinValue;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Global items take their value from HashChannel_Glb when they are
                        // enumerations or their data type contains "dword"; other global items
                        // keep the value read from configuration.
                        try
                        {
                            if (item != null)
                            {
                                if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                {
                                    IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                    if (de.IsEnumeration && de is IEnumerationDataElement)
                                    {
                                        item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), HashChannel_Glb).ToString();
                                    }
                                }
                                if (item.htEnumTexts != null && item.htEnumTexts.Count > 0)
                                {
                                    try
                                    {
                                        int iVal = 0;
                                        int.TryParse(item.sValue, out iVal);
                                        int ipos = 0;
                                        foreach (DictionaryEntry entry in item.htEnumTexts)
                                        {
                                            if ((int)entry.Key == iVal)
                                            {
                                                break;
                                            }
                                            ipos++;
                                        }
                                    }
                                    catch
                                    {
                                        
                                    }
                                }
                                if (item.sDataType.ToLowerInvariant().Contains("real"))
                                {
                                }
                                if (item.sDataType.ToLowerInvariant().Contains("dword"))
                                {
                                    item.sValue = GetCorrKeyValue(item.parameter.Id.ToString(), HashChannel_Glb).ToString();
                                }
                                long lmax_sdo = Int64.MaxValue, lmin_sdo = Int64.MinValue;
                                if (item.sDataType == "")
                                {
                                    byte iBitSize = (byte)item.uiSize;
                                    lmax_sdo = (1L << iBitSize) - 1;
                                    lmin_sdo = -(1L << (iBitSize - 1));
                                }
                                if (item.parameter != null && item.parameter.SubElements.Contains(ETCConstants.CAN_PARAMETER_SDO_VALUE))
                                {
                                    IDataElement de = item.parameter.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE];
                                    if (de.IsRangeType)
                                    {
                                        Int64.TryParse(de.MinValue, out lmin_sdo);
                                        Int64.TryParse(de.MaxValue, out lmax_sdo);
                                    }
                                }
                                if (_dataElement != null && (_dataElement as IDataElement2).HasBaseType)
                                {
                                    if (_dataElement.GetBitSize() == 1)
                                    {
                                        ArrayList lst = new ArrayList();
                                        lst.Add("FALSE");
                                        lst.Add("TRUE");

                                        bool v;
                                        Boolean.TryParse(_dataElement.Value, out v);
                                    }
                                    else
                                    {
                                        lmax_sdo = Int64.MaxValue;
                                        lmin_sdo = Int64.MinValue;
                                       
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Show all information
		/// </summary>
		private void ShowSDOList()
		{
			if (_helper != null)
			{
                ArrayList compactList;
                if (_helper.HasSercos())
                    compactList = _helper.GetIDNList;
                else
                    compactList = _helper.GetSDOList;

				ArrayList hashResults = _helper.CreateObjectDirectoryFromXML();
				if (compactList != null)
				{
					for (Int32 i = 0; i < compactList.Count; ++i)
					{
						SDOITEM sdo = (SDOITEM)compactList[i];
                        // A new value table and a new item table are created at the slot of each
                        // list position, and RangeType[0] once at position 0, before that item is
                        // read. GetValue then writes into the slot of the item's channel.
                        HashChannel_Val[i]= new System.Collections.Hashtable();
                        HashChannel_Items[i] = new System.Collections.Hashtable();
                        if (i == 0)
                            RangeType[i] = new System.Collections.Hashtable();
                        if (hashResults != null)
						{
							foreach (Object o in hashResults)
							{
								ArrayList hashArray = (ArrayList) o;

                                foreach (SDOITEM item in hashArray)
                                {
                                    if (sdo.uiIndex == item.uiIndex && sdo.usSubIndex == item.usSubIndex)
                                    {
                                        if (item.htEnumTexts != null && item.htEnumTexts.Count > 0)
                                        {
                                            sdo.htEnumTexts = item.htEnumTexts;
                                        }
                                    }
                                }
							}
						}
						// Enumeration texts are copied from the object directory before reading,
						// the same matching as in SaveSDOList.
						GetValue(sdo);
					}
				}
			}
		}

		/// <summary> 
		/// function to update the PDO mapping according to the data format.
		/// </summary>
        private void UpdateComboBoxeswithPDO(ComboBox CmbBox, UInt32 SDO_Loc, int ch, int SDO_Offset)
        {
            // The SDO_Offset parameter hides the field, so UpdatePDOS can handle every channel
            // while another one is shown. A stored type of "0" unmaps all three output PDOs of the
            // channel; otherwise the format chooses one (WORD, INT or REAL) and unmaps the other
            // two.
            if (HashChannel_Val[ch] != null)
            {
                if (HashChannel_Val[ch] != null && HashChannel_Val[ch].ContainsKey((ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset).ToString()))
                {
                    if (HashChannel_Val[ch][((ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset).ToString())].ToString() == "0")
                    {
                        ResetPDOS("WORD", ch);
                        ResetPDOS("INT", ch);
                        ResetPDOS("REAL", ch);
                        return;
                    }
                    // Format key, ETC_SDO_START_ADDRESS + offset + SDO_Loc. An absent key gives an
                    // empty string, and then no PDO is changed. Example: channel 1 with format "1"
                    // maps "AO Ch-1 INT" and unmaps the WORD and REAL items.
                    string isValSet1 = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                    string str = string.Empty;
                    if (HashChannel_Val[ch].ContainsKey(isValSet1))
                        str = HashChannel_Val[ch][isValSet1].ToString();

                    if (str == "0")
                    {
                        SetPDOS("WORD",ch);
                        ResetPDOS("INT",ch);
                        ResetPDOS("REAL",ch);

                    }
                    if (str == "1")
                    {
                        ResetPDOS("WORD", ch);
                        SetPDOS("INT",ch);
                        ResetPDOS("REAL", ch);
                    }
                    if (str == "2")
                    {
                        ResetPDOS("WORD",ch);
                        ResetPDOS("INT",ch);
                        SetPDOS("REAL",ch);
                    }
                }
            }
        }
        /// <summary>
        /// Reloads all PDO items from the connector's configuration, sets iSm to 2 on the output
        /// item (Type 0) named "AO Ch-&lt;n&gt; &lt;DataType&gt;", and writes sync manager and
        /// mapping of every item back to the edited connector. Example: "REAL" with chno 3 matches
        /// "AO Ch-3 REAL". Without an edited connector, nothing is written.
        /// </summary>
        private void SetPDOS(string DataType, int chno)
        {
            _PDOItems = new ArrayList();
            _syncs = SyncManager.GetSyncManagersFromDevice(ConnectorEditorFrame.GetConnector(ConnectorId, false));
            _loadsave.LoadDataFromConfig(_PDOItems, ConnectorEditorFrame.GetConnector(ConnectorId, false));
            foreach (PDOITEM item in _PDOItems)
            {
                if (item.Type == 0)
                {
                    if (item.sName == "AO Ch-" + chno.ToString() + " " + DataType)
                        item.iSm = 2;
                }
                IConnector editedConnector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
                if (editedConnector != null)
                {
                    _loadsave.SaveSMToConfig(item, editedConnector);

                    _loadsave.SaveMappingToConfig(_PDOItems, item, editedConnector);
                }
            }
        }
        /// <summary>
        /// Same as SetPDOS, but sets iSm to -1 on the matching item.
        /// </summary>
        private void ResetPDOS(string DataType, int chno)
        {
            _PDOItems = new ArrayList();
            _syncs = SyncManager.GetSyncManagersFromDevice(ConnectorEditorFrame.GetConnector(ConnectorId, false));
            _loadsave.LoadDataFromConfig(_PDOItems, ConnectorEditorFrame.GetConnector(ConnectorId, false));
            foreach (PDOITEM item in _PDOItems)
            {
                if (item.Type == 0)
                {
                    if (item.sName == "AO Ch-" + chno.ToString() + " " + DataType)
                        item.iSm = -1;
                }
                IConnector editedConnector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
                if (editedConnector != null)
                {
                    _loadsave.SaveSMToConfig(item, editedConnector);

                    _loadsave.SaveMappingToConfig(_PDOItems, item, editedConnector);
                }
            }

        }

		/// <summary>
		/// function to update the entire page with the SDO values.
		/// </summary>
		public void Reload()
		{
			// Raised first so that the handlers of the controls changed below return early or do
			// not mark the page changed; the finally block clears it even when a step throws.
			_bReloadActive = true;
			try
			{
                if (_editor != null)
                    _bIsSercos = _editor.XmlHelper.HasSercos();
                _readdevice = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
                _helper = new XMLFileHelper(_readdevice);
               
                _editor.XmlHelper.CreateObjectDirectoryFromXML();
				if (_helper != null)
				{
                    // Loads the list that ShowSDOList then reads from _helper.
                    if (_bIsSercos)
                        _helper.LoadIDNFromConfig();
                    else
                        _helper.LoadSDOFromConfig();
				}
            
				IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, false);
                // A missing parameter keeps the previous flag; an unparsable value sets it false.
                if (connector != null && connector.HostParameterSet.Contains(ETCConstants.ETC_COMPLETEACCESS))
                {
                    IParameter param = connector.HostParameterSet.GetParameter(ETCConstants.ETC_COMPLETEACCESS);
                    if (!string.IsNullOrEmpty(param.Value))
                        bool.TryParse(param.Value, out _bCompleteAccessAvailable);
                }
                // Channel 0 is selected before the tables are rebuilt, so the write-back of a
                // previously shown channel lands in the tables that are about to be replaced.
                rdbtnCh0.Checked = true;
                // GetValue counts channel 0 parameters into MAX_SDO, so the count must start from
                // 0 before the tables are rebuilt.
                MAX_SDO = 0;
                ShowSDOList();
                // Global controls are filled after ShowSDOList has filled HashChannel_Glb.
                AddGlobalList();
                // The controls are filled from the fresh tables, whichever channel was shown.
                SDO_Offset = 0;
                txtSdooffset.Text = SDO_Offset.ToString();
                FillAllControls(0);
            }
            finally
            {
				_bReloadActive = false;
            }
		}
        /// <summary>
        /// With update false, the box is filled from the global table and left unchanged when the
        /// Id is absent. With update true, the box text is written back only to an Id the table
        /// already holds, so no entries are created.
        /// </summary>
        private void AddGlobalTextBoxes(TextBox txtbox, UInt32 SDO_Loc, bool update)
        {
            if (!update)
            {
                if (HashChannel_Glb != null)
                {
                    IDictionaryEnumerator enumerator = HashChannel_Glb.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Key.ToString() == SDO_Loc.ToString())
                        {
                            txtbox.Text = enumerator.Value.ToString();
                            return;
                        }
                    }
                }
                return;
            }
            else if (HashChannel_Glb != null)
            {
                string isKeySet = SDO_Loc.ToString();
                if (HashChannel_Glb.ContainsKey(isKeySet))
                    HashChannel_Glb[isKeySet] = txtbox.Text;
            }
        }

        /// <summary>
        /// The diagnostic start address is the only global control.
        /// </summary>
        private void AddGlobalList()
        {
            AddGlobalTextBoxes(txtStartAddr, ETCConstants.ETC_DIAGNOSTIC_START_ADDRESS, false);
        }
		/// <summary>
		/// Fills a combo for position SDO_Loc of the shown channel, replacing its items with the
		/// stored enumeration texts of that Id. The combo keeps its old items when none are stored.
		/// </summary>
		private void FillComboBoxes(System.Windows.Forms.ComboBox CmbBox, UInt32 SDO_Loc, int ch, bool update)
		{
            if (HashChannel_Items[ch] != null)
            {
                IDictionaryEnumerator enumerator = HashChannel_Items[ch].GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString() + "_Items")
                    {
                        CmbBox.Items.Clear();
                        string[] ArrayItems = (string[])((ArrayList)enumerator.Value).ToArray(typeof(string));
                        for (int i = 0; i < ArrayItems.Length; i++)
                            CmbBox.Items.Add(ArrayItems[i]);
                    }
                }
            }
            if (HashChannel_Val[ch] != null)
            {
                IDictionaryEnumerator enumerator1 = HashChannel_Val[ch].GetEnumerator();
                while (enumerator1.MoveNext())
                {
                    // The control is disabled when the channel type at position 0 is "0" and
                    // enabled otherwise; an absent type counts as enabled.
                    string isValSet = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset).ToString();
                    string str = string.Empty;
                    if (HashChannel_Val[ch] != null && HashChannel_Val[ch].ContainsKey(isValSet))
                        str = HashChannel_Val[ch][isValSet].ToString();

                    if (str == "0")
                        CmbBox.Enabled = false;
                    else
                        CmbBox.Enabled = true;

                    if (enumerator1.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                    {
                        if (CmbBox.Items.Count > 0)
                        {
                            // The stored value is the item index. Convert.ToInt32 throws on
                            // non-numeric text, and SelectedIndex throws when the index is past
                            // the items. With no items, the loop stops and the selection is left
                            // as it is.
                            CmbBox.SelectedIndex = System.Convert.ToInt32(enumerator1.Value);
                            return;
                        }
                        else
                            break;
                    }
                }
            }
		}

		/// <summary>
		/// Enables or disables the box by the channel type, the same way FillComboBoxes does, and
		/// copies the stored text of the Id; the box keeps its text when the Id is absent.
		/// </summary>
		private void FillTextBoxes(System.Windows.Forms.TextBox txtbox, UInt32 SDO_Loc, int ch, string key)
		{
			if (HashChannel_Val[ch] != null)
			{
				IDictionaryEnumerator enumerator = HashChannel_Val[ch].GetEnumerator();
				while (enumerator.MoveNext())
				{
                    string isValSet = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset).ToString();
                    string str = string.Empty;
                    if (HashChannel_Val[ch] != null && HashChannel_Val[ch].ContainsKey(isValSet))
                        str = HashChannel_Val[ch][isValSet].ToString();

                    if (str == "0")
                        txtbox.Enabled = false;
                    else
                        txtbox.Enabled = true;
                    
					if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
						txtbox.Text = enumerator.Value.ToString();

                    if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                        txtbox.Text = enumerator.Value.ToString();

                    if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                        txtbox.Text = enumerator.Value.ToString();
                }
			}
		}


		private void FillChkBox(System.Windows.Forms.CheckBox chkBox, UInt32 SDO_Loc, int ch, bool update)
		{
			// Checks the box when the value at the Id is 1. A type of "0" disables both the box
			// and the fail-safe text box; otherwise the box is enabled and the text box follows
			// its check state. Nothing changes when the Id is absent, and a non-numeric value
			// throws.
			if (HashChannel_Val[ch] != null)
			{
				IDictionaryEnumerator enumerator = HashChannel_Val[ch].GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
					{
						string v = enumerator.Value.ToString();
                        string isValSet = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset).ToString();
                        string str = string.Empty;
                        if (HashChannel_Val[ch] != null && HashChannel_Val[ch].ContainsKey(isValSet))
                            str = HashChannel_Val[ch][isValSet].ToString();
                        if (System.Convert.ToInt32(v) == 1)
						{
							chkBox.Checked = true;
                            if (str != "0")
                            {
                                chkBox.Enabled = true;
                                if (chkBox.Checked)
                                    txtFailSafe.Enabled = true;
                                else
                                    txtFailSafe.Enabled = false;
                            }
                            else
                            {
                                chkBox.Enabled = false;
                                txtFailSafe.Enabled = false;
                            }
						}
						else
						{
							chkBox.Checked = false;
                            if (str != "0")
                            {
                                chkBox.Enabled = true;
                                if (chkBox.Checked)
                                    txtFailSafe.Enabled = true;
                                else
                                    txtFailSafe.Enabled = false;
                            }
                            else
                            {
                                chkBox.Enabled = false;
                                txtFailSafe.Enabled = false;
                            }
						}
					}
				}
			}
		}

        private void FillAlrmTextBoxes(System.Windows.Forms.TextBox txtbox, UInt32 SDO_Loc, int ch, bool update)
        {
            if (HashChannel_Val[ch] != null)
            {
                IDictionaryEnumerator enumerator = HashChannel_Val[ch].GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                        txtbox.Text = enumerator.Value.ToString();
                    if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                        txtbox.Text = enumerator.Value.ToString();
                    if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                        txtbox.Text = enumerator.Value.ToString();
                }
            }
        }
        /// <summary>
        /// Stores the selected index as text, only for an Id the table already has; with no
        /// selection (-1), the table is left as it is.
        /// </summary>
        private void UpdateComboBoxes(System.Windows.Forms.ComboBox CmbBox, UInt32 SDO_Loc, int ch, bool update)
        {
            if (HashChannel_Val[ch] != null)
            {
                if (CmbBox.SelectedIndex >= 0)
                {
                    string isUpdate = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                    if (HashChannel_Val[ch].ContainsKey(isUpdate))
                        HashChannel_Val[ch][isUpdate] = CmbBox.SelectedIndex.ToString();
                }
            }
        }
		private void	ResetFailSafeTextBox(int val, UInt32 SDO_Loc, int ch, bool update)
		{
			if (HashChannel_Val[ch] != null)
			{
			}
		}
		/// <summary>
		/// Stores the box text without a range check; checks happen in the Validating handlers
		/// before this runs.
		/// </summary>
		private void UpdateTextBoxes(System.Windows.Forms.TextBox txtbox, UInt32  SDO_Loc, int ch, bool update)
		{
            if (HashChannel_Val[ch] != null)
            {
                string isUpdate = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (HashChannel_Val[ch].ContainsKey(isUpdate))
                    HashChannel_Val[ch][isUpdate] = txtbox.Text;
          }
		}
        
        private void UpdateChkBox(System.Windows.Forms.CheckBox chkBox, UInt32 SDO_Loc, int ch, bool update)
        {
            if (HashChannel_Val[ch] != null)
            {
                string isUpdate = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (HashChannel_Val[ch].ContainsKey(isUpdate))
                {
                    // Stored as "1" when checked and "0" otherwise, the values FillChkBox reads
                    // back.
                    if (chkBox.Checked)
                        HashChannel_Val[ch][isUpdate] = 1.ToString();
                    else
                        HashChannel_Val[ch][isUpdate] = 0.ToString();
                }
            }
        }

        /// <summary>
        /// Same write-back as UpdateTextBoxes, applied to the fail-safe position chosen by
        /// ResetUpdateFailSafeVal.
        /// </summary>
        private void UpdateFailSafeTextBox(System.Windows.Forms.TextBox txtbox, UInt32 SDO_Loc, int ch, bool update)
        {
            if (HashChannel_Val[ch] != null)
            {
                string isUpdate = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (HashChannel_Val[ch].ContainsKey(isUpdate))
                    HashChannel_Val[ch][isUpdate] = txtbox.Text;
            }
        }
        /// <summary>
        /// Copies the stored fail-safe text of the Id into the box; the box keeps its text when the
        /// Id is absent.
        /// </summary>
        private void FillFailSafeTextBox(System.Windows.Forms.TextBox txtbox, UInt32 SDO_Loc, int ch, bool update)
        {
            if (HashChannel_Val[ch] != null)
            {
                {
                    IDictionaryEnumerator enumerator = HashChannel_Val[ch].GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                            txtbox.Text = enumerator.Value.ToString();

                        if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                            txtbox.Text = enumerator.Value.ToString();

                        if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
                            txtbox.Text = enumerator.Value.ToString();
                    }
                }
            }
        }
		/// <summary>
		/// Works like FillComboBoxes, but stops at the first matching item list and leaves Enabled
		/// alone, so the type combo stays usable while the type is "0".
		/// </summary>
		private void FillComboBoxType(System.Windows.Forms.ComboBox CmbBox, UInt32 SDO_Loc, int ch, bool update)
		{
			if (HashChannel_Items[ch] != null)
			{
				IDictionaryEnumerator enumerator = HashChannel_Items[ch].GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString() + "_Items")
					{
						CmbBox.Items.Clear();
						string[] ArrayItems = (string[])((ArrayList)enumerator.Value).ToArray(typeof(string));
						for (int i = 0; i < ArrayItems.Length; i++)
							CmbBox.Items.Add(ArrayItems[i]);
						break;
					}
				}
			}
			if (HashChannel_Val[ch] != null)
			{
				IDictionaryEnumerator enumerator = HashChannel_Val[ch].GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (enumerator.Key.ToString() == (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString())
					{
						if (CmbBox.Items.Count > 0)
						{
							CmbBox.SelectedIndex = System.Convert.ToInt32(enumerator.Value);
							return;
						}
						else
							break;
					}
				}
			}
		}

		/// <summary>
		/// Function to fill all the controls
		/// </summary>
		private void FillAllControls(int ch)
		{
			// Positions relative to the channel's first Id: 0 type, 1 data format, 2/3 WORD
			// min/max, 4/5 INT, 6/7 REAL, 8 fail-safe enable, 9/10/11 fail-safe value for
			// WORD/INT/REAL. Min/max and fail-safe pick their Ids from the format stored in the
			// table, not from the combo. Every step uses the field SDO_Offset.
			FillComboBoxType(cmbType, 0, ch, false);
			FillComboBoxes(cmbDataFormat, 1, ch, false);
			FillMinMaxVal(ch,1);
			FillChkBox(chkDisFailSafe, 8, ch, false);
			FillFailSafeVal(ch,1);
		}

		/// <summary>
		/// Update entire information
		/// </summary>
		private void UpdateHashTableElements(int ch)
		{
			try
			{
				// Writes back in the same order. The format is written before min/max and
				// fail-safe because both read it from the table to choose their target Ids. Any
				// exception shows a message and skips the remaining writes.
				UpdateComboBoxes(cmbType,0, ch,false);
				UpdateComboBoxes(cmbDataFormat,1, ch, false);
				ResetUpdateMinMaxVal(ch,1);
				UpdateChkBox(chkDisFailSafe,8, ch, false);
				ResetUpdateFailSafeVal(ch,1);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Store the min max values for the selected data format
		/// </summary>
		private void ResetUpdateMinMaxVal(int ch,UInt32 SDO_Loc)
		{
            if (HashChannel_Val[ch] != null)
            {
                // The stored format chooses which Ids receive the min and max boxes: "0" positions
                // 2/3, "1" positions 4/5, "2" positions 6/7. Example: format "2" on channel 1 with
                // a stride of 12 writes START+18 and START+19.
                string isSetVal = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (HashChannel_Val[ch].ContainsKey(isSetVal))
                {
                    string str = string.Empty;
                    str = HashChannel_Val[ch][isSetVal].ToString();
                    if (str == "0")
                    {
                        UpdateTextBoxes(txtMinVal, 2,ch, false);
                        UpdateTextBoxes(txtMaxVal, 3,ch, false);
                        ResetTextBoxes(0, 4,ch, false);
                        ResetTextBoxes(0, 5, ch, false);
                        ResetTextBoxes(0, 6, ch, false);
                        ResetTextBoxes(0, 7, ch, false);
                    }
                    if (str == "1")
                    {
                        ResetTextBoxes(0, 2, ch, false);
                        ResetTextBoxes(0, 3, ch, false);
                        UpdateTextBoxes(txtMinVal, 4, ch, false);
                        UpdateTextBoxes(txtMaxVal, 5, ch, false);
                        ResetTextBoxes(0, 6, ch, false);
                        ResetTextBoxes(0, 7, ch, false);
                    }
                    if (str == "2")
                    {
                        ResetTextBoxes(0, 2, ch, false);
                        ResetTextBoxes(0, 3, ch, false);
                        ResetTextBoxes(0, 4, ch, false);
                        ResetTextBoxes(0, 5, ch, false);
                        UpdateTextBoxes(txtMinVal, 6, ch, false);
                        UpdateTextBoxes(txtMaxVal, 7, ch, false);
                    }
                }
            }
		}

        private void ResetUpdateFailSafeVal(int ch,UInt32 SDO_Loc)
        {
            if (HashChannel_Val[ch] != null)
            {
                // The same choice for the fail-safe value: format "0", "1" or "2" writes position
                // 9, 10 or 11.
                string isSetVal = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (HashChannel_Val[ch].ContainsKey(isSetVal))
                {
                    string str = string.Empty;
                    str = HashChannel_Val[ch][isSetVal].ToString();
                    if (str == "0")
                    {
                        UpdateFailSafeTextBox(txtFailSafe, 9, ch, false);
                        ResetFailSafeTextBox(0, 10, ch, false);
                        ResetFailSafeTextBox(0, 11, ch, false);
                    }
                    if (str == "1")
                    {
                        UpdateFailSafeTextBox(txtFailSafe, 10, ch, false);
                        ResetFailSafeTextBox(0, 9, ch, false);
                        ResetFailSafeTextBox(0, 11, ch, false);
                    }
                    if (str == "2")
                    {
                        UpdateFailSafeTextBox(txtFailSafe, 11, ch, false);
                        ResetFailSafeTextBox(0, 9, ch, false);
                        ResetFailSafeTextBox(0, 10, ch, false);
                    }
                }
            }
        }


		/// <summary>
		/// Fill Min Max values in text boxes
		/// </summary>
		private void FillMinMaxVal(int ch,UInt32 SDO_Loc)
		{
            if (HashChannel_Val[ch] != null)
            {
                // The format is read at position 1; an unknown format or an absent Id leaves both
                // boxes as they are.
                string isSetVal = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + 1).ToString();
                if (HashChannel_Val[ch].ContainsKey(isSetVal))
                {
                    string str = string.Empty;
                    str = HashChannel_Val[ch][isSetVal].ToString();
                    if (str == "0")
                    { 
                        FillTextBoxes(txtMinVal, 2, ch, "WORD_MIN");
                        FillTextBoxes(txtMaxVal, 3, ch, "WORD_MAX");
                    }
                    if (str == "1")
                    {
                        FillTextBoxes(txtMinVal, 4, ch, "INT_MIN");
                        FillTextBoxes(txtMaxVal, 5, ch, "INT_MAX");
                    }
                    if (str == "2")
                    {
                        FillTextBoxes(txtMinVal, 6, ch, "REAL_MIN");
                        FillTextBoxes(txtMaxVal, 7, ch, "REAL_MAX");
                    }
                
                }
            }

		}
        
		/// <summary>
		/// Fill Fail Safe Values in text Boxes
		/// </summary>
		private void FillFailSafeVal(int ch,UInt32 SDO_Loc)
		{
            if (HashChannel_Val[ch] != null)
            {
                // Format "0", "1" or "2" shows the fail-safe value stored at position 9, 10 or 11.
                string isSetVal = (ETCConstants.ETC_SDO_START_ADDRESS + SDO_Offset + SDO_Loc).ToString();
                if (HashChannel_Val[ch].ContainsKey(isSetVal))
                {
                    string str = string.Empty;
                    str = HashChannel_Val[ch][isSetVal].ToString();
                    if (str == "0")
                        FillFailSafeTextBox(txtFailSafe, 9, ch, false);
                    if (str == "1")
                        FillFailSafeTextBox(txtFailSafe, 10, ch, false);
                    if (str == "2")
                        FillFailSafeTextBox(txtFailSafe, 11, ch, false);
                }
            }
		}

		private void ResetTextBoxes(int val, UInt32 SDO_Loc, int ch,bool update)
		{
            if (HashChannel_Val[ch] != null)
            {
            }
		}
        
		/// <summary>
		/// Update all information in the hashtable
		/// </summary>
		private void UpdateHashTable()
		{
			// Keys are built from the field SDO_Offset of the shown channel, so each write lands
			// only in a table that holds those Ids. With Ids spaced MAX_SDO apart per channel,
			// that is the shown channel's table; the other channels were written back when the
			// user left them.
			for (int k = 0; k < 4; k++)
				UpdateHashTableElements(k);
		}

        /// <summary>
        /// Passes each channel's own offset k*MAX_SDO, so all four channels are remapped from their
        /// tables whichever one is shown. Example: a stride of 12 gives offsets 0, 12, 24 and 36.
        /// </summary>
        private void UpdatePDOS()
        {
            for (int k = 0; k < 4; k++)
                UpdateComboBoxeswithPDO(cmbDataFormat, 1, k, k*MAX_SDO);
        }
        /// <summary>
        /// Update global parameters
        /// </summary>
        private void UpdateGlobalPara()
        {
            // Writes the start address box back into HashChannel_Glb before the list is saved.
            AddGlobalTextBoxes(txtStartAddr, ETCConstants.ETC_DIAGNOSTIC_START_ADDRESS, true);
        }
       
 		/// <summary>
		/// Save all entry from controls to the SDO list
		/// </summary>
		public void Save(bool bCommit)
		{
			// Nothing happens on a non-committing call or when no edit has been recorded since the
			// last save.
			if (bCommit && _bChanged)
			{
				// Cleared before writing, so a failure below does not make the next Save retry.
				_bChanged = false;

				// Saving
                    XMLFileHelper helper = new XMLFileHelper(ConnectorEditorFrame.GetAssociatedDeviceObject(true));
                // Sercos slaves are not written. The order matters: controls into tables, tables
                // into the helper's SDO list, list into configuration, and then the PDO mapping
                // from the saved formats.
                if (!_bIsSercos)
                {
                    UpdateHashTable();
                    UpdateGlobalPara();

                    SaveSDOList(helper.GetSDOList);
                    helper.SaveSDOToConfig();
                    UpdatePDOS();
                }

			} 
		}

		private void AnalogSDOPage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{

			// Reload runs on paint after a parameter change. _bReload is cleared only after Reload
			// returns, so an exception leaves it set and the next paint tries again.
			if (_bReload)
			{
				Reload(); // initalize all controls
				_bReload = false;
			}

		}

		#endregion

		private bool SetProjectChange(object sender, System.EventArgs e)
		{
			// Marks the page changed only outside Reload and when the frame can supply an edited
			// connector, and returns whether it did. Every handler calls it so that Save has
			// something to commit.
			if (_bReloadActive == false) 
			{
				IConnector editedConnector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
				if (editedConnector != null) 
				{
					_bChanged = true;
					return true;
				}
			}
			return false;
		}

		private void rdbtnCh0_CheckedChanged(object sender, System.EventArgs e)
		{
			// When checked, SDO_Offset points at this channel's Ids before the controls are
			// filled, because the Fill helpers read it. When cleared, the controls are written
			// into this channel's table while SDO_Offset still holds this channel's offset.
			if (((RadioButton)sender).Checked == true)
			{
				SDO_Offset = 0;
				txtSdooffset.Text = SDO_Offset.ToString();
				FillAllControls(0);
				SetProjectChange(sender, e);
			}
			else
			{
				UpdateHashTableElements(0);
				SetProjectChange(sender, e);
			}
		}

		private void rdbtnCh1_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((RadioButton)sender).Checked == true)
			{
				// Channel 1 Ids start one stride after channel 0, for example at 12 when MAX_SDO
				// is 12.
				SDO_Offset = MAX_SDO;
				txtSdooffset.Text = SDO_Offset.ToString();
				FillAllControls(1);

				SetProjectChange(sender, e);
			}
			else
			{
				UpdateHashTableElements(1);
				SetProjectChange(sender, e);

			}
		}

		private void rdbtnCh2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((RadioButton)sender).Checked == true)
			{
				// Channel 2 starts two strides in, 24 with a stride of 12.
				SDO_Offset = 2*MAX_SDO;

				txtSdooffset.Text = SDO_Offset.ToString();
				FillAllControls(2);
				SetProjectChange(sender, e);
			}
			else
			{
				UpdateHashTableElements(2);
				SetProjectChange(sender, e);

			}
		}

		private void rdbtnCh3_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((RadioButton)sender).Checked == true)
			{
                // Channel 3 starts three strides in, 36 with a stride of 12.
                SDO_Offset =  3*MAX_SDO;
				txtSdooffset.Text = SDO_Offset.ToString();
				FillAllControls(3);
				SetProjectChange(sender, e);
			}
			else
			{
				UpdateHashTableElements(3);
				SetProjectChange(sender, e);

			}
		}


		private void cmbType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Filling the combo during Reload must not reset the fail-safe value or change the
            // data format.
            if (_bReloadActive)
                return;
            // A type change resets the fail-safe value to 0, so it must be entered again for the
            // new type.
            Initialize_FailSafe_Boxes();
            // Normalised to upper case with all whitespace removed, so "Voltage ±10 VDC" becomes
            // "VOLTAGE±10VDC" and matches both the "±" and "+/-" spellings below.
            string typechanged = cmbType.SelectedItem.ToString().ToUpper().Trim();
            typechanged = System.Text.RegularExpressions.Regex.Replace(typechanged, @"\s", "");
            // "Not configured" disables every channel control except the type combo. Any other
            // type enables them all, including the fail-safe box, whatever the check box shows.
            if (typechanged == "NotConfigured".ToUpper())
            {
                DisableAllControls();
            }
            else
            {
                EnableAllControls();
            }
            // Bipolar ranges switch the format to index 1 and unipolar ones to index 0, which
            // UpdateComboBoxeswithPDO treats as INT and WORD. This happens only while a format is
            // selected, and when the index really changes it raises
            // cmbDataFormat_SelectedIndexChanged, which loads that format's default limits.
            if (typechanged == "Voltage±10VDC".ToUpper() || typechanged == "VOLTAGE+/-10VDC".ToUpper() ||
                typechanged == "Current±20MA".ToUpper() || typechanged == "CURRENT+/-20MA".ToUpper())
            {
                if (cmbDataFormat.SelectedItem != null)
                    cmbDataFormat.SelectedIndex = 1;
            }
            
            if (typechanged == "Voltage0-10VDC".ToUpper() || typechanged == "Current0-20ma".ToUpper()
                || typechanged == "Current4-20ma".ToUpper())
            {
                if (cmbDataFormat.SelectedItem != null)
                    cmbDataFormat.SelectedIndex = 0;
            }


            SetProjectChange(sender, e);
		}

        /// <summary>
        /// Sets the fail-safe box to "0"; called whenever type, format or a limit changes.
        /// </summary>
        private void Initialize_FailSafe_Boxes()
        {
            txtFailSafe.Text = 0.ToString();
        }

        /// <summary>
        /// Enables every channel control; the fail-safe box is enabled regardless of the check box
        /// state.
        /// </summary>
        private void EnableAllControls()
        {
            txtMaxVal.Enabled = true;
            txtMinVal.Enabled = true;

            cmbDataFormat.Enabled = true;
            chkDisFailSafe.Enabled = true;
            txtFailSafe.Enabled = true;
        }

        /// <summary>
        /// Disables every channel control except the type combo, so the channel can be configured
        /// again.
        /// </summary>
        private void DisableAllControls()
        {
            txtMaxVal.Enabled = false;
            txtMinVal.Enabled = false;

            cmbDataFormat.Enabled = false;
            chkDisFailSafe.Enabled = false;
            txtFailSafe.Enabled = false;
        }
		private void cmbDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Ignored during Reload, like the type combo.
            if (_bReloadActive)
                return;
            Initialize_FailSafe_Boxes();

			// A new format resets the fail-safe value and loads that format's type-wide limits
			// from RangeType[0] into the min and max boxes; SetRange gives null when a limit is
			// unknown.
			if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "WORD")
			{
				txtMinVal.Text = SetRange("WORD_MIN");
				txtMaxVal.Text = SetRange("WORD_MAX");
			}
			if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "INT")
			{
				txtMinVal.Text = SetRange("INT_MIN");
				txtMaxVal.Text = SetRange("INT_MAX");
			}
			if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "REAL")
			{
				txtMinVal.Text = SetRange("REAL_MIN");
				txtMaxVal.Text = SetRange("REAL_MAX");
			}

			SetProjectChange(sender, e);
		}

        /// <summary>
        /// Parses with NumberStyles.Any in the current culture, so signs, thousands separators and
        /// currency symbols are accepted if the result fits in an unsigned 16-bit value; overflow
        /// or bad format returns false.
        /// </summary>
        public static bool IsNumericUshort(object value)
        {
            try
            {
                UInt16.Parse(value.ToString(), System.Globalization.NumberStyles.Any);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }
        /// <summary>
        /// Same check as IsNumericUshort, for a signed 16-bit value.
        /// </summary>
        public static bool IsNumericShort(object value)
        {
            try
            {
                short.Parse(value.ToString(), System.Globalization.NumberStyles.Any);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }
        /// <summary>
        /// Same check as IsNumericUshort, for a single-precision float; overflow or bad format
        /// returns false.
        /// </summary>
        public static bool IsNumericFloat(object value)
        {
            try
            {
                float.Parse(value.ToString(), System.Globalization.NumberStyles.Any);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
        }
		/// <summary>
		/// Looks the limit up in RangeType[0] by name and returns its text (a long or float value);
		/// returns null when the table is not built yet or the name is absent.
		/// </summary>
		private string SetRange(string key)
		{
            if (RangeType[0] != null)
            {
                IDictionaryEnumerator enumerator = RangeType[0].GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Key.ToString() == key.ToString())
                    {
                        return enumerator.Value.ToString();
                    }
                }
            }
		    return null;
		}

        /// <summary>
        /// Checks the fail-safe text against the current min and max box texts, converted to the
        /// format's type: ushort for WORD, short for INT, float for REAL. A value out of range, or
        /// any of the three texts failing to convert, shows a message and undoes the last edit.
        /// Example: WORD with min 0 and max 1000 rejects 1500. Other formats are not checked.
        /// </summary>
        private void ValidateFailSafeTxtBoxValue(TextBox ctrl)
        {
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "WORD")
            {
                try
                {
                    if (Convert.ToUInt16(ctrl.Text) > Convert.ToUInt16(txtMaxVal.Text) || Convert.ToUInt16(ctrl.Text) < Convert.ToUInt16(txtMinVal.Text))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                catch (FormatException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
                catch (OverflowException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
            
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "INT")
            {
                try
                {
                    if (Convert.ToInt16(ctrl.Text) > Convert.ToInt16(txtMaxVal.Text) || Convert.ToInt16(ctrl.Text) < Convert.ToInt16(txtMinVal.Text))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                catch (FormatException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
                catch (OverflowException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "REAL")
            {
                try
                {
                    if (Convert.ToSingle(ctrl.Text) > Convert.ToSingle(txtMaxVal.Text) || Convert.ToSingle(ctrl.Text) < Convert.ToSingle(txtMinVal.Text))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                catch (FormatException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
                catch (OverflowException)
                {
                    MessageBox.Show("Value is not allowed");
                    ctrl.Undo();
                }
            }
        }

        /// <summary>
        /// Returns true when the value lies outside the type-wide limits or cannot be converted,
        /// and false otherwise; callers reject on true. A limit that SetRange cannot supply parses
        /// as 0. Example: INT limits -100 and 100 give true for "150" and false for "50". An
        /// unknown DataType returns false.
        /// </summary>
        private bool IsWithinRange(string value, string type_max, string type_min,string DataType)
        {
            try
            {
                if (DataType == "word")
                {
                    long max = 0, min = 0;
                    long.TryParse(SetRange(type_max), out max);
                    long.TryParse(SetRange(type_min), out min);
                    if (Convert.ToInt64(value) > max || Convert.ToInt64(value) < min)
                        return true;
                    else
                        return false;
                }
                else if (DataType == "int")
                {
                    long max = 0, min = 0;
                    long.TryParse(SetRange(type_max), out max);
                    long.TryParse(SetRange(type_min), out min);
 
                    if (Convert.ToInt64(value) > max || Convert.ToInt64(value) < min)
                        return true;
                    else
                        return false;
                }
                else if (DataType == "real")
                {
                    float max = 0, min = 0;
                    float.TryParse(SetRange(type_max), out max);
                    float.TryParse(SetRange(type_min), out min);
                    if (Convert.ToSingle(value) > max || Convert.ToSingle(value) < min)
                        return true;
                    else
                        return false;
                }
            }

            catch (FormatException)
            {
                return true;
            }
            catch (OverflowException)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The MIN and MAX boxes are both checked against the same type-wide limits for the
        /// selected format; min is not compared with max here.
        /// </summary>
        private void ValidateTextBoxValues(TextBox ctrl,string ValType)
        {
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "WORD")
            {
                
                    if (ValType == "MIN")
                    {
                        if (IsWithinRange(ctrl.Text, "WORD_MAX","WORD_MIN","word"))
                        {
                            MessageBox.Show("Value is not allowed");
                            ctrl.Undo();
                        }
                    }
                    else
                        if (IsWithinRange(ctrl.Text, "WORD_MAX", "WORD_MIN", "word"))
                        {
                            MessageBox.Show("Value is not allowed");
                            ctrl.Undo();
                        }
               
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "INT")
            {
                if (ValType == "MIN")
                {
                    if (IsWithinRange(ctrl.Text, "INT_MAX", "INT_MIN","int"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
                }
                else
                    if (IsWithinRange(ctrl.Text, "INT_MAX", "INT_MIN", "int"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
            }
            if (cmbDataFormat.SelectedItem.ToString().ToUpper() == "REAL")
            {
                if (ValType == "MIN")
                {
                    if (IsWithinRange(ctrl.Text, "REAL_MAX", "REAL_MIN","real"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                        return;
                    }
                }
                else
                    if (IsWithinRange(ctrl.Text, "REAL_MAX", "REAL_MIN", "real"))
                    {
                        MessageBox.Show("Value is not allowed");
                        ctrl.Undo();
                    }
            }
        }
        /// <summary>
        /// Validating fires on every focus loss, so the Modified flag limits the reset and the
        /// check to real edits.
        /// </summary>
        private void txtMinVal_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Leaving either limit box after editing it resets the fail-safe value to 0. It must be
            // entered again after the limits change.
            if (!txtMinVal.Modified)
                return;
            // Clearing Modified means that leaving the box again without a new edit skips both
            // steps.
            txtMinVal.Modified = false;
            Initialize_FailSafe_Boxes();
            ValidateTextBoxValues(txtMinVal, "MIN");
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Same handling as txtMinVal_Validating, checked against the same type-wide limits.
        /// </summary>
        private void txtMaxVal_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!txtMaxVal.Modified)
                return;
            txtMaxVal.Modified = false;
            Initialize_FailSafe_Boxes();
            ValidateTextBoxValues(txtMaxVal, "MAX");
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Runs on every focus loss, whether or not the text was edited.
        /// </summary>
        private void txtFailSafe_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidateFailSafeTxtBoxValue(txtFailSafe);
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// The fail-safe box is editable only while the check box is checked; the enable flag
        /// reaches the table later through UpdateChkBox.
        /// </summary>
        private void chkDisFailSafe_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_bReloadActive)
                return;
            if (!chkDisFailSafe.Checked)
            {
                txtFailSafe.Enabled = false;
            }
            else
            {
                txtFailSafe.Enabled = true;
            }
            SetProjectChange(sender, e);
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Ignored during Reload, so filling the start address from the table is not checked or
        /// counted as an edit.
        /// </summary>
        private void txtStartAddr_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_bReloadActive)
                return;
            ValidateStartAddr(txtStartAddr, e);
            SetProjectChange(sender, e);
        }

        /// <summary>
        /// Accepts any text that converts to a 32-bit unsigned number; otherwise it shows a message
        /// and undoes the last edit. The event is not cancelled, so focus still moves on.
        /// </summary>
        private void ValidateStartAddr(TextBox ctrl, CancelEventArgs e1)
        {
            try
            {
                uint checkStartAddr = Convert.ToUInt32(ctrl.Text);
            }
            catch (FormatException)
            {
                MessageBox.Show("Value is not allowed");
                ctrl.Undo();
            }
            catch (OverflowException)
            {
                MessageBox.Show("Value is not allowed");
                ctrl.Undo();
            }
            
        } 
    }
}
