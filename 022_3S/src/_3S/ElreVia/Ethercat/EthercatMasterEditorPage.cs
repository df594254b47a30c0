/*
 * Edits the EtherCAT master settings of one connector in a WinForms page. Reload copies the
 * connector's host parameters into the controls while _bReloadActive mutes the change handlers,
 * and the handlers then write user edits back into the parameter set fetched from the parent
 * frame. The frame's ParameterChanged event only sets _bReload, and the next Paint runs the actual
 * Reload. Save with commit pushes a changed master cycle time into the slave devices below the
 * master, and recomputes the manual configuration after address edits. While the window handle
 * exists, the page listens to online manager events and watches the master's last-message variable
 * to fill the diagnosis box.
 */
namespace _3S.ElreVia.Ethercat
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;


    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.Utilities;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Online;
    
    using Evsatro.CYTATRO;
    using _3S.ElreVia.Ethercat.Controls;

    /// <summary>
    /// A page hosted by a connector editor frame. ConnectorEditorFrame, ConnectorId and Editor must
    /// all be set before Reload runs, because Reload reads the connector through the frame and
    /// checks the editor's online state at its end.
    /// </summary>
    public class EthercatMasterEditorPage : UserControl, IEditorPage, IEditorPageAppearance
    {
        /// <summary>
        /// The frame that supplies the connector and its host parameters. The ConnectorEditorFrame
        /// setter assigns it and hooks ParameterChanged so that outside edits lead to a deferred
        /// reload.
        /// </summary>
        private IConnectorEditorFrame _ParentFrame;

        /// <summary>
        /// Mirrors bit 0 of the ETC_AUTOCONFIG parameter. It is set by Reload and by the autoconfig
        /// check box, and updateAutoconfig and Save both read it to decide whether the address
        /// controls and the manual configuration apply.
        /// </summary>
        bool bAutoconfig = false;
        /// <summary>
        /// Stays -1 until the host assigns it. Every GetConnector call on this page passes this id.
        /// </summary>
        int _ConnectorId = -1;
        #region components
        private System.Windows.Forms.TextBox _DeviceDest;
        private System.Windows.Forms.TextBox _DeviceSource;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox _checkBroadcast;
        private Button _btnBrowse;
        private Label label6;
        private Label label7;
        private System.Windows.Forms.CheckBox _checkAutoconfig;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private NumericalHexControl _OutAdress;
        private NumericalHexControl _InAdress;
        private Label label3;
        private ErrorProvider errorProvider1;
        private TextBox _tbLastMessage;
        private Label label11;
        private System.ComponentModel.IContainer components;
        private GroupBox _grpOptions;
        private System.Windows.Forms.CheckBox _ckbUseLRW;
        private GroupBox groupBox3;
        private Label label5;
        private Label label4;
        private Evsatro.Forms.Controls.NumericUpDownExtended numericUpDown1;
        private Panel panel1;
        private Panel _panelDC;
        private Panel _panelMacAddress;
        private Panel _panelDiagnosis;
        private Panel _panelAddresses;
        private RadioButton _rbSelectByName;
        private RadioButton _rbSelectByMac;
        private TextBox _tbNetworkName;
        private Label label1;
        private System.Windows.Forms.CheckBox _ckbTaskMessage;
        private System.Windows.Forms.CheckBox _ckbAutoRestart;
        private PictureBox pictureBox1;

        #endregion

        /// <summary>
        /// Reads and writes bAutoconfig directly. Setting it changes neither the check box, the
        /// parameter nor the enabled state of the address controls until the next updateAutoconfig
        /// call.
        /// </summary>
        public bool bExpertstate
        {
            get { return bAutoconfig; }
            set { bAutoconfig = value; }
        }

        public EthercatMasterEditorPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page is its own control, so the host embeds this instance as it is.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        #region Vom Komponenten-Designer generierter Code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EthercatMasterEditorPage));
            this._DeviceDest = new System.Windows.Forms.TextBox();
            this._DeviceSource = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._checkBroadcast = new System.Windows.Forms.CheckBox();
            this._btnBrowse = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this._checkAutoconfig = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._rbSelectByName = new System.Windows.Forms.RadioButton();
            this._rbSelectByMac = new System.Windows.Forms.RadioButton();
            this._tbNetworkName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this._OutAdress = new _3S.ElreVia.Ethercat.Controls.NumericalHexControl();
            this._InAdress = new _3S.ElreVia.Ethercat.Controls.NumericalHexControl();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this._tbLastMessage = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this._grpOptions = new System.Windows.Forms.GroupBox();
            this._ckbAutoRestart = new System.Windows.Forms.CheckBox();
            this._ckbTaskMessage = new System.Windows.Forms.CheckBox();
            this._ckbUseLRW = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this._panelAddresses = new System.Windows.Forms.Panel();
            this._panelDiagnosis = new System.Windows.Forms.Panel();
            this._panelDC = new System.Windows.Forms.Panel();
            this._panelMacAddress = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._OutAdress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._InAdress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this._grpOptions.SuspendLayout();
            this.panel1.SuspendLayout();
            this._panelAddresses.SuspendLayout();
            this._panelDiagnosis.SuspendLayout();
            this._panelDC.SuspendLayout();
            this._panelMacAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // _DeviceDest
            // 
            resources.ApplyResources(this._DeviceDest, "_DeviceDest");
            this._DeviceDest.Name = "_DeviceDest";
            this._DeviceDest.TextChanged += new System.EventHandler(this._DeviceDest_TextChanged);
            // 
            // _DeviceSource
            // 
            resources.ApplyResources(this._DeviceSource, "_DeviceSource");
            this._DeviceSource.Name = "_DeviceSource";
            this._DeviceSource.TextChanged += new System.EventHandler(this._DeviceSource_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _checkBroadcast
            // 
            resources.ApplyResources(this._checkBroadcast, "_checkBroadcast");
            this._checkBroadcast.Name = "_checkBroadcast";
            this._checkBroadcast.CheckedChanged += new System.EventHandler(this._checkBroadcast_CheckedChanged);
            // 
            // _btnBrowse
            // 
            resources.ApplyResources(this._btnBrowse, "_btnBrowse");
            this._btnBrowse.Name = "_btnBrowse";
            this._btnBrowse.Click += new System.EventHandler(this._btnBrowse_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // _checkAutoconfig
            // 
            resources.ApplyResources(this._checkAutoconfig, "_checkAutoconfig");
            this._checkAutoconfig.Name = "_checkAutoconfig";
            this._checkAutoconfig.CheckedChanged += new System.EventHandler(this._checkAutoconfig_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._rbSelectByName);
            this.groupBox1.Controls.Add(this._rbSelectByMac);
            this.groupBox1.Controls.Add(this._tbNetworkName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this._btnBrowse);
            this.groupBox1.Controls.Add(this._checkBroadcast);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this._DeviceSource);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this._DeviceDest);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _rbSelectByName
            // 
            resources.ApplyResources(this._rbSelectByName, "_rbSelectByName");
            this._rbSelectByName.Name = "_rbSelectByName";
            this._rbSelectByName.UseVisualStyleBackColor = true;
            this._rbSelectByName.CheckedChanged += new System.EventHandler(this._rbSelectByName_CheckedChanged);
            // 
            // _rbSelectByMac
            // 
            resources.ApplyResources(this._rbSelectByMac, "_rbSelectByMac");
            this._rbSelectByMac.Checked = true;
            this._rbSelectByMac.Name = "_rbSelectByMac";
            this._rbSelectByMac.TabStop = true;
            this._rbSelectByMac.UseVisualStyleBackColor = true;
            this._rbSelectByMac.CheckedChanged += new System.EventHandler(this._rbSelectByMac_CheckedChanged);
            // 
            // _tbNetworkName
            // 
            resources.ApplyResources(this._tbNetworkName, "_tbNetworkName");
            this._tbNetworkName.Name = "_tbNetworkName";
            this._tbNetworkName.TextChanged += new System.EventHandler(this._tbNetworkName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this._OutAdress);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this._InAdress);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // _OutAdress
            // 
            this._OutAdress.Hexadecimal = true;
            resources.ApplyResources(this._OutAdress, "_OutAdress");
            this._OutAdress.Name = "_OutAdress";
            this._OutAdress.TextChanged += new System.EventHandler(this._OutAdress_TextChanged);
            // 
            // _InAdress
            // 
            this._InAdress.Hexadecimal = true;
            resources.ApplyResources(this._InAdress, "_InAdress");
            this._InAdress.Name = "_InAdress";
            this._InAdress.TextChanged += new System.EventHandler(this._InAdress_TextChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // _tbLastMessage
            // 
            resources.ApplyResources(this._tbLastMessage, "_tbLastMessage");
            this._tbLastMessage.Name = "_tbLastMessage";
            this._tbLastMessage.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Strings.logo;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.numericUpDown1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // _grpOptions
            // 
            this._grpOptions.Controls.Add(this._ckbAutoRestart);
            this._grpOptions.Controls.Add(this._ckbTaskMessage);
            this._grpOptions.Controls.Add(this._ckbUseLRW);
            resources.ApplyResources(this._grpOptions, "_grpOptions");
            this._grpOptions.Name = "_grpOptions";
            this._grpOptions.TabStop = false;
            // 
            // _ckbAutoRestart
            // 
            resources.ApplyResources(this._ckbAutoRestart, "_ckbAutoRestart");
            this._ckbAutoRestart.Name = "_ckbAutoRestart";
            this._ckbAutoRestart.UseVisualStyleBackColor = true;
            this._ckbAutoRestart.CheckedChanged += new System.EventHandler(this._ckbAutoRestart_CheckedChanged);
            // 
            // _ckbTaskMessage
            // 
            resources.ApplyResources(this._ckbTaskMessage, "_ckbTaskMessage");
            this._ckbTaskMessage.Name = "_ckbTaskMessage";
            this._ckbTaskMessage.UseVisualStyleBackColor = true;
            this._ckbTaskMessage.CheckedChanged += new System.EventHandler(this._ckbTaskMessage_CheckedChanged);
            // 
            // _ckbUseLRW
            // 
            resources.ApplyResources(this._ckbUseLRW, "_ckbUseLRW");
            this._ckbUseLRW.Name = "_ckbUseLRW";
            this._ckbUseLRW.UseVisualStyleBackColor = true;
            this._ckbUseLRW.CheckedChanged += new System.EventHandler(this._ckbUseLRW_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._panelAddresses);
            this.panel1.Controls.Add(this._panelDiagnosis);
            this.panel1.Controls.Add(this._panelDC);
            this.panel1.Controls.Add(this._panelMacAddress);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // _panelAddresses
            // 
            this._panelAddresses.Controls.Add(this.groupBox2);
            resources.ApplyResources(this._panelAddresses, "_panelAddresses");
            this._panelAddresses.Name = "_panelAddresses";
            // 
            // _panelDiagnosis
            // 
            resources.ApplyResources(this._panelDiagnosis, "_panelDiagnosis");
            this._panelDiagnosis.Controls.Add(this.label11);
            this._panelDiagnosis.Controls.Add(this._tbLastMessage);
            this._panelDiagnosis.Name = "_panelDiagnosis";
            // 
            // _panelDC
            // 
            this._panelDC.Controls.Add(this._grpOptions);
            this._panelDC.Controls.Add(this.groupBox3);
            resources.ApplyResources(this._panelDC, "_panelDC");
            this._panelDC.Name = "_panelDC";
            // 
            // _panelMacAddress
            // 
            resources.ApplyResources(this._panelMacAddress, "_panelMacAddress");
            this._panelMacAddress.Controls.Add(this.groupBox1);
            this._panelMacAddress.Name = "_panelMacAddress";
            // 
            // EthercatMasterEditorPage
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this._checkAutoconfig);
            this.Name = "EthercatMasterEditorPage";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.EthercatMasterEditorPage_Paint);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._OutAdress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._InAdress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this._grpOptions.ResumeLayout(false);
            this._grpOptions.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this._panelAddresses.ResumeLayout(false);
            this._panelDiagnosis.ResumeLayout(false);
            this._panelDiagnosis.PerformLayout();
            this._panelDC.ResumeLayout(false);
            this._panelMacAddress.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// No icon is supplied for the page tab.
        /// </summary>
        public Icon Icon
        {
            get
            {
                return null;
            }
        }

        public string PageName
        {
            get
            {
                return Strings.EtherCATMasterPageName;
            }
        }


        /// <summary>
        /// The owning connector editor. Reload and OnLoad read its IsOnline flag, and Reload
        /// dereferences it without a null check.
        /// </summary>
        internal EthercatMasterConnectorEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        private EthercatMasterConnectorEditor _editor;

        /// <summary>
        /// True only inside Reload. Each control handler checks it first and returns, so that
        /// setting control values from stored parameters does not write them straight back or set
        /// the change flags.
        /// </summary>
        bool _bReloadActive = false;

        //watch parameter
        private string[] _varname = new string[] { "", "m_sLastMessage" };
        /// <summary>
        /// One online watch per entry of _varname. PrepareWatchParameter and OnOvrChanged start at
        /// index 1, so slot 0, which pairs with the empty name, is left null.
        /// </summary>
        private IOnlineVarRef[] _ovr = null;
        /// <summary>
        /// Number of slots in use, copied from _varname.Length by PrepareWatchParameter. The
        /// OnOvrChanged loop stays within this count.
        /// </summary>
        private int _numVars = 0;

        /// <summary>
        /// Set when the In or Out address or the LRW option is edited. Save clears it and
        /// recomputes the manual configuration, but only while autoconfig is off, so the flag
        /// carries over to a later commit if autoconfig is still on.
        /// </summary>
        bool _bAddressChange = false;

        /// <summary>
        /// Set by the frame's ParameterChanged event. The Paint handler consumes it by running
        /// Reload once.
        /// </summary>
        bool _bReload = false;

        /// <summary>
        /// Set by the cycle time spinner. The parameterless UpdateSlaveData consumes it on a
        /// committing Save and only then walks the slaves.
        /// </summary>
        bool _bCycleTimeChange = false;

        /// <summary>
        /// Rebuilds every control from the connector's host parameters. It suspends layout, sets
        /// _bReloadActive so the handlers stay silent, and fills each group of controls in turn. A
        /// group whose parameter is absent gets its controls disabled or hidden. At the end it
        /// prepares the online watch and shows the diagnosis panel only when the editor is online.
        /// </summary>
        public void Reload()
        {
            // Both address controls accept the full 32-bit unsigned range before the stored values
            // are assigned further down.
            _InAdress.Minimum = 0;
            _InAdress.Maximum = UInt32.MaxValue;
            _OutAdress.Minimum = 0;
            _OutAdress.Maximum = UInt32.MaxValue;

            // Raised before any control is touched, and cleared on both exit paths below.
            _bReloadActive = true;

            AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Hexadecimal);
            AP.Deps.LanguageModelMgr.GetConverterToIEC(true, true, DisplayMode.Decimal);

            // Converts IEC integer literals, so the stored image addresses can be in any notation
            // that the converter accepts.
            IConverterFromIEC lFromIEC = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

            string stValue;
            TypeClass lTypeClass;
            Object lObject;

            SuspendLayout();

            // If the connector cannot be found, the layout suspend and the reload flag are both
            // undone before returning, so the page stays usable and the handlers are not left
            // muted.
            IConnector con = _ParentFrame.GetConnector(ConnectorId, false);

            if (con == null)
            {
                ResumeLayout();
                _bReloadActive = false;
                return;
            }

            _checkBroadcast.Enabled = true;

            #region MAC Address

            // The empty catch lets a failure in the MAC section leave those controls as they are
            // while the rest of the reload still runs.
            try
            {
                // The MAC group is shown only when all four halves exist in the parameter set. If
                // any one of them is missing, the whole panel is hidden.
                if (con.HostParameterSet.Contains(ETCConstants.ETC_MACADR1) &&
                    con.HostParameterSet.Contains(ETCConstants.ETC_MACADR2) &&
                    con.HostParameterSet.Contains(ETCConstants.ETC_MACADRDEST1) &&
                    con.HostParameterSet.Contains(ETCConstants.ETC_MACADRDEST2))
                {
                    // Each address is kept as two decimal UInt32 parameters, FirstDWord and
                    // SecondDWord. An empty string leaves that half at its default, and a string
                    // that cannot be parsed puts 0 into that half through TryParse.
                    MacAddress mac_source = new MacAddress();
                    MacAddress mac_dest = new MacAddress();

                    stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MACADR1).Value;
                    if (stValue.Length != 0)
                    {
                        UInt32 uiMac;
                        UInt32.TryParse(stValue, out uiMac);
                        mac_source.FirstDWord = uiMac;
                    }
                    stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MACADR2).Value;
                    if (stValue.Length != 0)
                    {
                        UInt32 uiMac;
                        UInt32.TryParse(stValue, out uiMac);
                        mac_source.SecondDWord = uiMac;
                    }
                    stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST1).Value;
                    if (stValue.Length != 0)
                    {
                        UInt32 uiMac;
                        UInt32.TryParse(stValue, out uiMac);
                        mac_dest.FirstDWord = uiMac;
                    }
                    stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST2).Value;
                    if (stValue.Length != 0)
                    {
                        UInt32 uiMac;
                        UInt32.TryParse(stValue, out uiMac);
                        mac_dest.SecondDWord = uiMac;
                    }

                    // An address that the MacAddress type reports as invalid is not shown, so the
                    // text box keeps its previous content.
                    if (mac_source.IsValid)
                        _DeviceSource.Text = mac_source.GetDashedMacAddress();

                    if (mac_dest.IsValid)
                    {
                        _DeviceDest.Text = mac_dest.GetDashedMacAddress();

                        // An all-ones destination counts as broadcast. The check box gets ticked
                        // and the text box locked, and because _bReloadActive is set, the
                        // broadcast handler does not rewrite the parameters.
                        if (mac_dest.GetMacAddress().CompareTo("FFFFFFFFFFFF") == 0)
                        {
                            _checkBroadcast.Checked = true;
                            _DeviceDest.Enabled = false;
                        }
                        else
                        {
                            _DeviceDest.Enabled = true;
                        }
                    }
                }
                else
                {
                    _panelMacAddress.Visible = false;
                }
            }
            catch { }
            #endregion

            #region master options
            // LRW is read as a bool, and a value that cannot be parsed counts as false. The Out
            // address stays editable only while LRW is unchecked, the same rule that
            // updateAutoconfig and the LRW handler apply.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_USELRW))
            {
                _ckbUseLRW.Enabled = true;
                stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_USELRW).Value;
                bool b;
                Boolean.TryParse(stValue, out b);
                if (b)
                    _ckbUseLRW.Checked = true;

                _OutAdress.Enabled = !_ckbUseLRW.Checked;
            }
            else
            {
                _ckbUseLRW.Enabled = false;
            }
            #endregion

            #region Adressen
            //jetzt die Adressen parameter we are loading the In Adress here
            stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEINADR).Value;
            // The converter result is unboxed as UInt64. A parse error, or a boxed integer of
            // another type, ends in the empty catch and leaves the control value unchanged.
            if (stValue.Length != 0)
            {
                try
                {
                    lFromIEC.GetInteger(stValue, out lObject, out lTypeClass);
                    UInt64 uiTemp = (UInt64)lObject;
                    _InAdress.Value = uiTemp;
                }
                catch
                { }
            }

            //jetzt die Adressen parameter we are loading the Out Adress here
            stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEOUTADR).Value;
            // Same parsing and fallback as the In address, applied to the output image address.
            if (stValue.Length != 0)
            {
                try
                {
                    lFromIEC.GetInteger(stValue, out lObject, out lTypeClass);
                    UInt64 uiTemp = (UInt64)lObject;
                    _OutAdress.Value = uiTemp;
                }
                catch { }
            }

            //jetzt autoconfig
            stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value;
            if (stValue.Length != 0)
                _checkAutoconfig.Checked = true;
            int aI;
            Int32.TryParse(stValue, out aI);
            // Only bit 0 of the integer decides autoconfig. For example "3" gives 3 & 1 = 1 and
            // the box is checked, "2" gives 0 and it is unchecked, and text that cannot be parsed
            // yields 0 and unchecked. The same result is stored in bAutoconfig.
            _checkAutoconfig.Checked = bAutoconfig = ((aI & 0x0001) != 0);
            // Applies the enable and visibility rules for the address controls now that
            // bAutoconfig and LRW are both known.
            updateAutoconfig();
            #endregion

            #region cycle time
            // The spinner covers 0 to 10000 in steps of 100. The stored value is assigned through
            // Text, so the control itself interprets the string.
            numericUpDown1.Minimum = 0;
            numericUpDown1.Maximum = 10000;
            numericUpDown1.Increment = 100;
            if ((con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_CYCLETIME)))
            {
                stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_CYCLETIME).Value;
                if (stValue.Length != 0)
                    numericUpDown1.Text = stValue;
            }

            
            #endregion

            #region network options
            // The stored bool selects between the two radio buttons. Their handlers still switch
            // the enabled state of the name and source boxes during reload; only their parameter
            // write is skipped.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME))
            {
                stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME).Value;
                if (!string.IsNullOrEmpty(stValue))
                {
                    bool useName;
                    bool.TryParse(stValue, out useName);
                    
                    // Use MAC address
                    _rbSelectByMac.Checked = !useName;
                    // User name
                    _rbSelectByName.Checked = useName;
                }
            }
            else
            {
                // Without the selection parameter, neither mode can be chosen, so the radio
                // buttons and the name box are all disabled.
                _tbNetworkName.Enabled = false;
                _rbSelectByMac.Enabled = false;
                _rbSelectByName.Enabled = false;
            }

            // Network device name
            if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_NETWORKNAME))
            {
                // The name is stored in single quotes, and every quote is removed for display. For
                // example the stored value 'eth0' shows as eth0.
                stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_NETWORKNAME).Value;
                if (!string.IsNullOrEmpty(stValue))
                {
                    string temp = stValue.Replace("'", "");
                    _tbNetworkName.Text = temp;
                }
            }
            #endregion

            #region task message
            // A bool that cannot be parsed gives false. If the parameter is missing, the check box
            // is disabled instead.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_ENABLETASKMESSAGE))
            {
                stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_ENABLETASKMESSAGE).Value;
                if (!string.IsNullOrEmpty(stValue))
                {
                    bool taskMessageEnabled;
                    bool.TryParse(stValue, out taskMessageEnabled);
                    _ckbTaskMessage.Checked = taskMessageEnabled;
                }
            }
            else
            {
                _ckbTaskMessage.Enabled = false;
            }
            #endregion

            #region auto restart slaves
            // Same pattern as the task message option: the parsed bool goes into the check box,
            // and a missing parameter disables it.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SLAVEAUTORESTART))
            {
                stValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SLAVEAUTORESTART).Value;
                if (!string.IsNullOrEmpty(stValue))
                {
                    bool autorestart;
                    bool.TryParse(stValue, out autorestart);
                    _ckbAutoRestart.Checked = autorestart;
                }
            }
            else
            {
                _ckbAutoRestart.Enabled = false;
            }
            #endregion

            // Layout resumes and the handlers are unmuted only after all values are in place.
            ResumeLayout();

            _bReloadActive = false;

            // Watches are set up after the controls, so the first OnOvrChanged call writes into a
            // page that is already filled.
            PrepareWatchParameter();
            // The diagnosis panel visibility follows the editor's online state here. After that,
            // the login and logout events switch it.
            _panelDiagnosis.Visible = _editor.IsOnline;

        }

        /// <summary>
        /// Assigning a frame subscribes to its ParameterChanged. Assigning null while a frame is
        /// set only unsubscribes and returns, leaving _ParentFrame pointing at the old frame.
        /// </summary>
        public IConnectorEditorFrame ConnectorEditorFrame
        {
            get
            {
                return _ParentFrame;
            }
            set
            {
                if (value == null && _ParentFrame != null)
                {
                    _ParentFrame.ParameterChanged -= new ParameterChangedEventHandler(_ehParameterChanged);
                    return;
                }
                _ParentFrame = value;
                _ParentFrame.ParameterChanged += new ParameterChangedEventHandler(_ehParameterChanged);
            }
        }

        /// <summary>
        /// Plain storage. Changing it has no effect until the next Reload or handler call.
        /// </summary>
        public int ConnectorId
        {
            get { return _ConnectorId; }
            set { _ConnectorId = value; }
        }

        /// <summary>
        /// Builds the variable path as the associated device object's name plus a dot plus the
        /// watched name, for example "Master.m_sLastMessage" for a device named Master. It then
        /// creates one watch for each slot from 1 on. With no associated device object the prefix
        /// stays empty and no watch is created. The array is reallocated only when its length
        /// changes, so existing watches are released slot by slot in CreateWatchParameter.
        /// </summary>
        public void PrepareWatchParameter()
        {
            string stFBName = string.Empty;

            _numVars = _varname.Length;

            if (_ovr == null || _ovr.Length != _numVars)
                _ovr = new IOnlineVarRef[_numVars];

           

            _3S.ElreVia.DeviceObject.IDeviceObject devObj = ConnectorEditorFrame.GetAssociatedDeviceObject(false);
            if (devObj != null)
                stFBName = devObj.MetaObject.Name + ".";


            if (stFBName != string.Empty)
            {
                for (int i = 1; i < _numVars; i++)
                    CreateWatchParameter(stFBName, i);
            }

        }

        /// <summary>
        /// Needs a primary project. Any earlier watch in the slot is first unhooked and released,
        /// then a new one is created on the variable in the active application. The call to
        /// OnOvrChanged fills the text box with the current state at once. Any exception is
        /// swallowed, and the slot keeps whatever was assigned before the failure.
        /// </summary>
        private void CreateWatchParameter(string stFBName, int nIndex)
        {
            Guid guidApp;
            IProject proj = AP.Deps.Engine.Projects.PrimaryProject;

            if (null != proj)
            {
                guidApp = proj.ActiveApplication;

                // Removing the handler before Release keeps a released watch from calling back
                // into this page.
                if (null != _ovr[nIndex])
                {
                    _ovr[nIndex].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                    _ovr[nIndex].Release();
                    _ovr[nIndex] = null;
                }

                IVarRef lVarRef = null;

                try
                {
                    lVarRef = AP.Deps.LanguageModelMgr.GetVarReference(guidApp, stFBName + _varname[nIndex]);

                    _ovr[nIndex] = AP.Deps.OnlineMgr.CreateWatch(lVarRef);
                    _ovr[nIndex].Changed += new OnlineVarRefEventHandler(OnOvrChanged);
                    OnOvrChanged(_ovr[nIndex]);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Looks for the slot that holds the sender. A non-zero State is shown as "&lt; State
        /// &gt;", for example "&lt; 3 &gt;". Otherwise the value is shown only if it is a string,
        /// and values of any other type leave the text unchanged.
        /// </summary>
        private void OnOvrChanged(IOnlineVarRef varRef)
        {

            for (int i = 1; i < _numVars; i++)
            {
                if (varRef == _ovr[i])
                {
                    if (0 != varRef.State)
                    {
                        _tbLastMessage.Text = "< " + varRef.State.ToString() + " >";
                    }
                    else if (varRef.Value.GetType() == typeof(string))
                    {
                        string strValue = (string)varRef.Value;
                        _tbLastMessage.Text = strValue;
                    }
                }
            }
        }

        /// <summary>
        /// Any change of operating state rebuilds the watches, because the application or device
        /// behind the variable path may have changed.
        /// </summary>
        private void OnOperatingChange(object sender, OnlineEventArgs e)
        {
            PrepareWatchParameter();
        }

        /// <summary>
        /// Only the state none clears the last message. Other states and unknown applications leave
        /// the text as it is.
        /// </summary>
        private void OnApplicationStateChanged(object sender, OnlineEventArgs e)
        {
            IOnlineApplication app = AP.Deps.OnlineMgr.GetApplication(e.GuidObject);
            if (app == null)
                return;

            if (app.ApplicationState == ApplicationState.none)
            {
                _tbLastMessage.Text = string.Empty;
                return;
            }
        }

        /// <summary>
        /// Login shows the diagnosis panel without checking which device logged in.
        /// </summary>
        private void OnlineMgr_AfterDeviceLogin(object sender, OnlineEventArgs e)
        {
            _panelDiagnosis.Visible = true;
        }

        /// <summary>
        /// Logout hides it again, also for any device.
        /// </summary>
        private void OnlineMgr_AfterDeviceLogout(object sender, OnlineEventArgs e)
        {
            _panelDiagnosis.Visible = false;
        }

        /// <summary>
        /// The four online manager handlers live exactly as long as the window handle. They are
        /// removed again in OnHandleDestroyed.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            AP.Deps.OnlineMgr.ApplicationStateChanged += new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
            AP.Deps.OnlineMgr.OperatingStateChanged += new OperatingStateChangedEventHandler(OnOperatingChange);
            AP.Deps.OnlineMgr.AfterDeviceLogin += new AfterDeviceLoginEventHandler(OnlineMgr_AfterDeviceLogin);
            AP.Deps.OnlineMgr.AfterDeviceLogout += new AfterDeviceLogoutEventHandler(OnlineMgr_AfterDeviceLogout);
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Removing uses new delegate instances, which works because delegates with the same target
        /// and method compare equal. After that, every watch, slot 0 included, is unhooked and
        /// released.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            AP.Deps.OnlineMgr.ApplicationStateChanged -= new ApplicationStateChangedEventHandler(OnApplicationStateChanged);
            AP.Deps.OnlineMgr.OperatingStateChanged -= new OperatingStateChangedEventHandler(OnOperatingChange);
            AP.Deps.OnlineMgr.AfterDeviceLogin -= new AfterDeviceLoginEventHandler(OnlineMgr_AfterDeviceLogin);
            AP.Deps.OnlineMgr.AfterDeviceLogout -= new AfterDeviceLogoutEventHandler(OnlineMgr_AfterDeviceLogout);

            if (_ovr != null)
            {
                for (int i = 0; i < _ovr.Length; i++)
                {
                    if (null != _ovr[i])
                    {
                        _ovr[i].Changed -= new OnlineVarRefEventHandler(OnOvrChanged);
                        _ovr[i].Release();
                        _ovr[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// When the editor is online, each watch created so far is told to resume monitoring. This
        /// relies on _ovr having been allocated by PrepareWatchParameter during Reload.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_editor != null && _editor.IsOnline)
            {
                // resume watches
                foreach (IOnlineVarRef ivr in _ovr)
                {
                    if (ivr != null)
                    {
                        ivr.ResumeMonitoring();
                    }
                }
            }
        }

        #region Controls Events

        /// <summary>
        /// Does no work itself. Reading parameters during the event is deferred to the next Paint
        /// of the page.
        /// </summary>
        private void _ehParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            _bReload = true;
        }

        /// <summary>
        /// Checking writes the all-ones address into both destination halves and locks the text
        /// box. Unchecking only unlocks it, so the broadcast address stays both in the box and in
        /// the parameters until the user edits it.
        /// </summary>
        private void _checkBroadcast_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            if (_checkBroadcast.Checked)
            {
                MacAddress broadcastAddress = new MacAddress("FF-FF-FF-FF-FF-FF");
                _DeviceDest.Text = broadcastAddress.GetDashedMacAddress();
                _DeviceDest.Enabled = false;

                IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
                if (devConnector != null)
                {
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST1).Value = broadcastAddress.FirstDWord.ToString();
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST2).Value = broadcastAddress.SecondDWord.ToString();
                }
            }
            else
            {
                _DeviceDest.Enabled = true;
            }
        }

        /// <summary>
        /// An invalid address shows the error provider message and leaves the parameters untouched.
        /// A valid one clears the error, stores both halves as decimal strings and writes the
        /// dashed form back into the box, so any accepted input ends up in one display format.
        /// </summary>
        private void _DeviceDest_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            MacAddress mac = new MacAddress(_DeviceDest.Text);
            if (!mac.IsValid)
            {
                this.errorProvider1.SetError(_DeviceDest, Strings.Wrong_MACAddress);
                return;
            }
            else
            {
                this.errorProvider1.SetError(_DeviceDest, null);
                IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
                if (devConnector != null)
                {
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST1).Value = mac.FirstDWord.ToString();
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MACADRDEST2).Value = mac.SecondDWord.ToString();
                }
            }
            _DeviceDest.Text = mac.GetDashedMacAddress();
        }

        /// <summary>
        /// Same flow as the destination handler, writing the source halves ETC_MACADR1 and
        /// ETC_MACADR2. It also runs when the Browse dialog fills in an adapter address.
        /// </summary>
        private void _DeviceSource_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            MacAddress mac = new MacAddress(_DeviceSource.Text);
            if (!mac.IsValid)
            {
                this.errorProvider1.SetError(_DeviceSource, Strings.Wrong_MACAddress);
                return;
            }
            else
            {
                this.errorProvider1.SetError(_DeviceSource, null);
                IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
                if (devConnector != null)
                {
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MACADR1).Value = mac.FirstDWord.ToString();
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MACADR2).Value = mac.SecondDWord.ToString();
                }
            }
            _DeviceSource.Text = mac.GetDashedMacAddress();
        }

        /// <summary>
        /// Stores the control value as a decimal string, which Reload can read again through the
        /// IEC converter. It also marks the addresses as changed so that Save recomputes the manual
        /// configuration.
        /// </summary>
        private void _InAdress_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            IConnector lConnector = _ParentFrame.GetConnector(ConnectorId, true);
            if (lConnector != null)
            {
                lConnector.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEINADR).Value = _InAdress.Value.ToString();
            }

            _bAddressChange = true;
        }

        /// <summary>
        /// Same as the In address handler, for the output image address parameter.
        /// </summary>
        private void _OutAdress_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            IConnector lConnector = _ParentFrame.GetConnector(ConnectorId, true);
            if (lConnector != null)
            {
                lConnector.HostParameterSet.GetParameter(ETCConstants.ETC_PIMAGEOUTADR).Value = _OutAdress.Value.ToString();
            }

            _bAddressChange = true;
        }

        /// <summary>
        /// Walks up the parent chain of the object. It returns the first ancestor that is a device
        /// allowing direct communication, and throws DeviceNotConnectedException once an object
        /// without a parent is reached. A lookup that yields no object ends the loop with null, and
        /// parents that fail the device cast are skipped.
        /// </summary>
        private IDeviceObject GetOnlineDevice(IDeviceObject obj)
        {
            IObject device = (IObject)obj;
            while (true)
            {
                if (device.MetaObject.ParentObjectGuid == Guid.Empty)
                    throw new DeviceNotConnectedException("There is no Parent with an online connection for this Device");

                device = AP.Deps.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid).Object;
                if (device == null)
                    break;

                try
                {
                    IDeviceObject devObj = (IDeviceObject)device;
                    if (devObj.AllowsDirectCommunication)
                        return devObj;
                }
                catch
                { }

            }
            return null;
        }

        /// <summary>
        /// Creates an online device for the connector's host and lists its network adapters in a
        /// dialog. The chosen adapter's MAC goes into the source box, whose handler validates and
        /// stores it. Its name goes into the name box with each single quote escaped as $', so ab'c
        /// becomes ab$'c before the name handler adds the surrounding quotes. Errors of the known
        /// kinds, and any other exception, are reported through the message service instead of
        /// being thrown.
        /// </summary>
        private void _btnBrowse_Click(object sender, EventArgs e)
        {

            try
            {
                NetworkAdaptersForm frm = new NetworkAdaptersForm();

                Guid deviceGuid = ((IObject)((IConnector3)_ParentFrame.GetConnector(ConnectorId, true)).GetHost()).MetaObject.ObjectGuid;
                if (deviceGuid != Guid.Empty)
                {
                    IOnlineDevice device = AP.Deps.OnlineMgr.CreateOnlineDevice(deviceGuid);
                    if (device != null)
                    {
                        foreach (NetworkAdapter adapter in EthercatEditorFactory.GetAdapters(device))
                        {
                            frm.AddAdapter(adapter);
                        }
                        frm.ShowDialog();
                        if (frm.GetSelectedAdapter() != null)
                        {
                            _DeviceSource.Text = frm.GetSelectedAdapter().stMacAddress;
                            
                            _tbNetworkName.Text = frm.GetSelectedAdapter().stName.Replace("'", "$'");
                        }
                    }
                }
                else
                {
                    AP.Deps.Engine.MessageService.Error(Strings.No_Gateway);
                }
            }
            catch (DeviceNotConnectedException dncEx)
            {
                AP.Deps.Engine.MessageService.Error(dncEx.Message.ToString());
            }
            catch (InvalidOnlineConfigException iocEx)
            {
                AP.Deps.Engine.MessageService.Error(iocEx.Message.ToString());
            }
            catch (EndOfBufferException)
            {
                AP.Deps.Engine.MessageService.Error(Strings.ErrorAdapterUnkown);
            }
            catch (Exception Ex)
            {
                AP.Deps.Engine.MessageService.Error(Ex.Message.ToString());
            }

        }

        /// <summary>
        /// Example: autoconfig off and LRW on gives In enabled, Out disabled and the address panel
        /// visible. Autoconfig on disables both controls and hides the panel, whatever LRW is set
        /// to.
        /// </summary>
        private void updateAutoconfig()
        {
            _OutAdress.Enabled = !bAutoconfig & !_ckbUseLRW.Checked;
            _InAdress.Enabled = !bAutoconfig;

            _panelAddresses.Visible = !bAutoconfig;
        }

        /// <summary>
        /// Flips only bit 0 of the stored integer and keeps the other bits. For example "5"
        /// unchecked becomes 5 &amp; ~1 = 4, and "4" checked becomes 4 | 1 = 5. If the parameter is
        /// missing, bAutoconfig keeps its old value. Turning autoconfig off recomputes the manual
        /// configuration at once. Afterwards, open editors of other objects whose device type is
        /// SLAVE_TYPE are reloaded so that they show the new state, and errors from that loop are
        /// ignored.
        /// </summary>
        private void _checkAutoconfig_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            IEngine engine = AP.Deps.Engine;

            IConnector lConnector = _ParentFrame.GetConnector(ConnectorId, true);
            if (lConnector != null)
            {
                IParameter lPara = lConnector.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG);
                if (lPara != null)
                {
                    int nValue; Int32.TryParse(lPara.Value, out nValue);

                    if (_checkAutoconfig.Checked)
                    {
                        lConnector.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value
                            = (nValue | 0x0001).ToString();
                        bAutoconfig = true;
                    }
                    else
                    {
                        lConnector.HostParameterSet.GetParameter(ETCConstants.ETC_AUTOCONFIG).Value
                            = (nValue & (~0x0001)).ToString();
                        bAutoconfig = false;
                    }
                }
            }

            updateAutoconfig();

            if (!bAutoconfig)
            {
                ETCHelper.CalcManualConfig(lConnector.GetDeviceObject().MetaObject, true);
            }

            IEditor [] editors = engine.EditorManager.GetEditors();

            Guid slaveId;

            slaveId = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject.ObjectGuid;
            
            foreach(IEditor editor in editors)
            {
                if(editor.ObjectGuid != slaveId)
                {
                    try
                    {
                        if (((IDeviceObject)editor.GetObjectToRead().Object).DeviceIdentification.Type == ETCConstants.SLAVE_TYPE)
                            editor.Reload();
                    }
                    catch
                    {
                        
                    }
                }
            }
            // Focus goes back to the frame control after the other editors have been reloaded.
            ConnectorEditorFrame.Control.Select();

        }

        /// <summary>
        /// The flag is raised before the conversion, so even a rejected value marks the cycle time
        /// as changed. The decimal value is cast to uint, which drops any fraction, for example
        /// 1000.7 gives 1000, and is stored as a decimal string. A failing cast or write shows the
        /// error message on the spinner.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            uint temp = 0;
            try
            {
                _bCycleTimeChange = true;
                temp = (uint)numericUpDown1.Value;
                errorProvider1.SetError(numericUpDown1, null);
                IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
                if (devConnector != null)
                {
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_CYCLETIME).Value = temp.ToString();
                }
            }
            catch
            {
                errorProvider1.SetError(numericUpDown1, "This is not a valid master cycle time");
            }
        }

        /// <summary>
        /// Does nothing unless the call commits. The slaves are updated first, if the cycle time
        /// changed, and then the manual configuration is recomputed for the master's device object
        /// when addresses changed and autoconfig is off.
        /// </summary>
        public void Save(bool bCommit)
        {
            if (bCommit)
            {
                UpdateSlaveData();
                if (_bAddressChange && !bAutoconfig)
                {
                    _bAddressChange = false;
                    ETCHelper.CalcManualConfig(ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject, true);
                }
            }
        }

        /// <summary>
        /// Derives one slave's distributed clock times from the master cycle time. Each factor
        /// string, with its quotes removed, has the form "x N" to multiply or another token
        /// followed by N to divide, and a missing factor counts as "x 1". For example a cycle of
        /// 4000 with Sync0 factor "x 2" gives 8000, and a Sync1 factor with a non-x token and 4
        /// then gives 8000 / 4 = 2000. The same parameter also sets the SDO watchdog entry and the
        /// IDN cycle time entries.
        /// </summary>
        private void UpdateSlaveData(IConnector con, int iMasterCycleTime)
        {
            int iSDOAdressen = 0;
            int iIDNAdressen = 0;
            IConverterFromIEC lFromIEC = AP.Deps.LanguageModelMgr.GetConverterFromIEC();

            if (con == null)
                return;

            //werte für die Distributed Clocks
            int iDcSync0 = 0, iDcSync1 = 0;
            int iDcSync0Result = 0, iDcSync1Result = 0;
            // Sync0 starts from the master cycle time. If the divisor parses as 0, no division
            // takes place and the Sync0 time is written as the unchanged cycle time.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLETIME))
            {
                string DcSync0FactorValue = iMasterCycleTime.ToString();
                string DcSync0TimeValue = string.Empty;

                if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR))
                    DcSync0TimeValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLEFACTOR).Value.Replace("'", "");
                else
                    DcSync0TimeValue = "x 1";
                if (DcSync0TimeValue != "")
                {
                    char[] SplitChar = { ' ' };
                    string[] sResult = null;

                    sResult = DcSync0TimeValue.Split(SplitChar, 2);
                    if (sResult != null)
                    {
                        int value = 0;
                        Int32.TryParse(sResult[1], out value);

                        if (sResult[0] == "x")
                        {
                            iDcSync0 = iMasterCycleTime * value;
                            DcSync0FactorValue = iDcSync0.ToString();
                        }
                        else if(value != 0)
                        {
                            iDcSync0 = iMasterCycleTime / value;
                            DcSync0FactorValue = iDcSync0.ToString();
                        }
                    }
                    // iDcSync0Result is the base for Sync1 and for the Sync0 shift. If the slave
                    // has no Sync0 time parameter, it stays 0, and those values become 0 as well.
                    Int32.TryParse(DcSync0FactorValue, out iDcSync0Result);
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0CYCLETIME).Value = DcSync0FactorValue;
                  
                }
            }

            // Sync1 is scaled from the Sync0 result, not from the master cycle, using the same "x
            // N" or divide rule.
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLETIME))
            {
                string DcSync1FactorValue = iDcSync0Result.ToString();
                string DcSync1TimeValue = string.Empty;

                if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR))
                    DcSync1TimeValue = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLEFACTOR).Value.Replace("'", "");
                else
                    DcSync1TimeValue = "x 1";
                if (DcSync1TimeValue != "")
                {
                    char[] SplitChar = { ' ' };
                    string[] sResult = null;

                    sResult = DcSync1TimeValue.Split(SplitChar, 2);
                    if (sResult != null)
                    {
                        int value = 0;
                        Int32.TryParse(sResult[1], out value);

                        if (sResult[0] == "x")
                        {
                            iDcSync1 = iDcSync0Result * value;
                            DcSync1FactorValue = iDcSync1.ToString();
                        }
                        else if (value != 0)
                        {
                            iDcSync1 = iDcSync0Result / value;
                            DcSync1FactorValue = iDcSync1.ToString();
                        }
                    }
                    Int32.TryParse(DcSync1FactorValue, out iDcSync1Result);
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1CYCLETIME).Value = DcSync1FactorValue;

                }
            }


            //jetzt die für den Sync0 shift
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTTIME) &&
                con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR))
            {
                // The shift is scaled from the Sync0 result. With a zero divisor the shift value
                // stays an empty string, and that empty string is what gets written.
                string DcSync0ShiftValue = string.Empty;
                string Sync0ShiftFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTFACTOR).Value.Replace("'", "");
                if (Sync0ShiftFactor != "")
                {
                    char[] SplitChar = { ' ' };
                    string[] sResult = null;

                    sResult = Sync0ShiftFactor.Split(SplitChar, 2);
                    if (sResult != null)
                    {
                        int value = 0;
                        Int32.TryParse(sResult[1], out value);

                        if (sResult[0] == "x")
                        {
                            iDcSync0 = iDcSync0Result * value;
                            DcSync0ShiftValue = iDcSync0.ToString();
                        }
                        else if (value != 0)
                        {
                            iDcSync0 = iDcSync0Result / value;
                            DcSync0ShiftValue = iDcSync0.ToString();
                        }
                    }
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC0SHIFTTIME).Value = DcSync0ShiftValue;
                }
            }

            //jetzt die für den Sync1 shift
            if (con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTTIME) &&
                con.HostParameterSet.Contains(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR))
            {
                // Same as the Sync0 shift, but based on the Sync1 result.
                string DcSync1ShiftValue = string.Empty;
                string Sync1ShiftFactor = con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTFACTOR).Value.Replace("'", "");

                if (Sync1ShiftFactor != "")
                {
                    char[] SplitChar = { ' ' };
                    string[] sResult = null;

                    sResult = Sync1ShiftFactor.Split(SplitChar, 2);
                    if (sResult != null)
                    {
                        int value = 0;
                        Int32.TryParse(sResult[1], out value);

                        if (sResult[0] == "x")
                        {
                            iDcSync1 = iDcSync1Result * value;
                            DcSync1ShiftValue = iDcSync1.ToString();
                        }
                        else if (value != 0)
                        {
                            iDcSync1 = iDcSync1Result / value;
                            DcSync1ShiftValue = iDcSync1.ToString();
                        }
                    }
                    con.HostParameterSet.GetParameter(ETCConstants.ETC_DC_SYNC1SHIFTTIME).Value = DcSync1ShiftValue;
                }
            }



            //jetzt bei allen SDO-Parametern den Watchdog einstellen
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS))
            {
                string aS = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_SDO_ADDRESS).Value;
                if (null != aS && aS != "")
                {
                    Int32.TryParse(aS, out iSDOAdressen);
                }
            }

            IParameter parSWD = null;

            // SDO entries sit at consecutive parameter ids from ETC_SDO_START_ADDRESS, and their
            // count comes from ETC_NUMBER_OF_SDO_ADDRESS. The entry with subindex 1 is remembered,
            // and when the entry with subindex 2 of index 0x60C2 holds exactly the text "253", the
            // remembered entry's value becomes the cycle time / 1000 with integer division, for
            // example 4000 gives 4 and 1500 gives 1. Subindex 1 must come earlier in the list than
            // subindex 2 for this to apply.
            for (int i = 0; i < iSDOAdressen; i++)
            {
                long parameterAddress = ETCConstants.ETC_SDO_START_ADDRESS + i;
                IParameter par = con.HostParameterSet.GetParameter(parameterAddress);

                try
                {
                    if (par != null)
                    {
                        UInt32 uiIndex = 0;
                        UInt16 uiSubIndex = 0;
                        string stValue = par.SubElements[ETCConstants.CAN_PARAMETER_SDO_INDEX].Value;
                        if (stValue != null && stValue != "")
                            ConvertHelper.ConvertToUInt32(lFromIEC, stValue, out uiIndex);

                        //subindex
                        stValue = par.SubElements[ETCConstants.CAN_PARAMETER_SDO_SUBINDEX].Value;
                        if (stValue != null && stValue != "")
                            ConvertHelper.ConvertToUInt16(lFromIEC, stValue, out uiSubIndex);

                        if (uiIndex == 0x60C2 && uiSubIndex == 1)
                            parSWD = par;
                        if (uiIndex == 0x60C2 && uiSubIndex == 2)
                        {
                            if (parSWD != null)
                            {
                                if (par.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].Value == "253")
                                {
                                    int iSteps = (iMasterCycleTime / 1000);
                                    parSWD.SubElements[ETCConstants.CAN_PARAMETER_SDO_VALUE].Value = iSteps.ToString();
                                }
                            }
                        }
                    }
                }
                catch { }
            }



            //jetzt bei allen IDN-Parametern die Zykluszeit einstellen
            if (con.HostParameterSet.Contains(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS))
            {
                string aS = con.HostParameterSet.GetParameter(ETCConstants.ETC_NUMBER_OF_IDN_ADDRESS).Value;
                if (!string.IsNullOrEmpty(aS))
                {
                    Int32.TryParse(aS, out iIDNAdressen);
                }
            }

            // IDN entries sit at consecutive ids from ETC_IDN_START_ADDRESS. Those whose IDN
            // parses to 1 or 2 get the master cycle time written unchanged, and errors on a single
            // entry are swallowed.
            for (int i = 0; i < iIDNAdressen; i++)
            {
                long parameterAddress = ETCConstants.ETC_IDN_START_ADDRESS + i;
                IParameter par = con.HostParameterSet.GetParameter(parameterAddress);

                try
                {
                    if (par != null)
                    {
                        UInt32 uiIndex = 0;
                        string stValue = par.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_IDN].Value;
                        if (!string.IsNullOrEmpty(stValue))
                        {
                            ConvertHelper.ConvertToUInt32(lFromIEC, stValue, out uiIndex);
                            if (uiIndex == 0x0001 || uiIndex == 0x0002)
                            {
                                par.SubElements[ETCConstants.SERCOS_PARAMETER_SOE_VALUE].Value = iMasterCycleTime.ToString();
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// If an editor is open for the slave, the object is changed through that editor and saved
        /// with it. Otherwise it is taken from the object manager for modification and written back
        /// with SetObject. In both cases only the first connector is updated, using the spinner
        /// value cast to int.
        /// </summary>
        private void UpdateOneSlave(Guid guidSlave, int nProjectHandle)
        {
            bool blocked = false;
            IEditor editor = null;
            foreach (IEditor edit in AP.Deps.Engine.EditorManager.GetEditors())
            {
                if (edit.ObjectGuid == guidSlave)
                {
                    blocked = true;
                    editor = edit;
                }
            }

            if (!blocked)
            {
                IMetaObject slaveObject = AP.Deps.ObjectMgr.GetObjectToModify(nProjectHandle, guidSlave);
                if (slaveObject != null)
                {
                    IDeviceObject slave = (IDeviceObject)slaveObject.Object;
                    UpdateSlaveData(slave.Connectors[0], (int)numericUpDown1.Value);
                    AP.Deps.ObjectMgr.SetObject(slaveObject, true, null);
                }
            }
            else
            {
                if (editor != null)
                {
                    IMetaObject slaveObject = editor.GetObjectToModify();
                    if (slaveObject != null)
                    {
                        IDeviceObject slave = (IDeviceObject)slaveObject.Object;
                        UpdateSlaveData(slave.Connectors[0], (int)numericUpDown1.Value);
                        editor.Save(true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only after the cycle time was edited. It visits each child of the master and each
        /// child of those children. The grandchildren are updated before their parent, and deeper
        /// levels are not visited. After that the task configuration is checked against the spinner
        /// value as a string.
        /// </summary>
        private void UpdateSlaveData()
        {
            if (_bCycleTimeChange)
            {
                _bCycleTimeChange = false;

                int iProjectHandle = -1;
                Guid guidThisDevice = Guid.Empty;
                guidThisDevice = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject.ObjectGuid;
                iProjectHandle = ConnectorEditorFrame.GetAssociatedDeviceObject(false).MetaObject.ProjectHandle;
                IMetaObject master = AP.Deps.ObjectMgr.GetObjectToRead(iProjectHandle, guidThisDevice);
                if (master != null)
                {
                    foreach (Guid iFrame in master.SubObjectGuids)
                    {
                        IMetaObject Frame = AP.Deps.ObjectMgr.GetObjectToRead(iProjectHandle, iFrame);
                        if (Frame.SubObjectGuids.Length != 0)
                        {
                            foreach (Guid iSlave in Frame.SubObjectGuids)
                            {
                                UpdateOneSlave(iSlave, iProjectHandle);
                            }
                        }
                        UpdateOneSlave(iFrame, iProjectHandle);
                    }
                }
                ETCGlobalVariable updateTaskcofig = new ETCGlobalVariable();
                updateTaskcofig.CheckTaskconfig(false, numericUpDown1.Value.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Carries out the reload that _ehParameterChanged requested. The flag is cleared after
        /// Reload returns.
        /// </summary>
        private void EthercatMasterEditorPage_Paint(object sender, PaintEventArgs e)
        {
            if (_bReload)
            {
                Reload();
                _bReload = false;
            }
        }

        /// <summary>
        /// Locks the Out address while LRW is on and stores the bool as "True" or "False", the
        /// strings Reload parses again. It also marks the addresses changed so that Save recomputes
        /// the manual configuration.
        /// </summary>
        private void _ckbUseLRW_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_bReloadActive)
                return;

            _OutAdress.Enabled = !_ckbUseLRW.Checked;

            IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
            if (devConnector != null && devConnector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_USELRW))
            {
                devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_USELRW).Value = _ckbUseLRW.Checked.ToString();
            }

            _bAddressChange = true;
        }

        /// <summary>
        /// A fixed key for this page, independent of the localized PageName.
        /// </summary>
        public string PageIdentifier
        {
            get { return "EthercatMasterEditorPage"; }
        }

        /// <summary>
        /// Stores the name wrapped in single quotes, for example eth0 becomes 'eth0'. Reload
        /// removes the quotes again. Nothing is written if the connector lacks the parameter.
        /// </summary>
        private void _tbNetworkName_TextChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;

            IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
            if (devConnector != null && devConnector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_NETWORKNAME))
            {
                devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_NETWORKNAME).Value = "'" + _tbNetworkName.Text + "'";
            }
        }

        /// <summary>
        /// Choosing by name enables the name box and locks the source MAC box, even during reload.
        /// Unchecking the other button raises its handler, which does nothing for an unchecked
        /// button. The parameter is written as "True" only outside reload.
        /// </summary>
        private void _rbSelectByName_CheckedChanged(object sender, EventArgs e)
        {
            // Checked, enable the Textbox for network name
            if (_rbSelectByName.Checked)
            {
                _rbSelectByMac.Checked = false;
                _tbNetworkName.Enabled = true;
                _DeviceSource.Enabled = false;

                if (_bReloadActive)
                    return;
                
                IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
                if (devConnector != null && devConnector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME))
                {
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME).Value = bool.TrueString;
                }
            }
        }

        /// <summary>
        /// The mirror of the name option: it enables the source MAC box, disables the name box and
        /// stores "False" outside reload.
        /// </summary>
        private void _rbSelectByMac_CheckedChanged(object sender, EventArgs e)
        {
            // Checked, disable the Textbox for network name
            if (_rbSelectByMac.Checked)
            {
                _rbSelectByName.Checked = false;
                _tbNetworkName.Enabled = false;
                _DeviceSource.Enabled = true;
                if (_bReloadActive)
                    return;
                
                IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
                if (devConnector != null && devConnector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME))
                {
                    devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SELECTNETWORKBYNAME).Value = bool.FalseString;
                }
            }
        }

        /// <summary>
        /// Stores the check box state as "True" or "False" if the connector has the task message
        /// parameter.
        /// </summary>
        private void _ckbTaskMessage_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            
            IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
            if (devConnector != null && devConnector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_ENABLETASKMESSAGE))
            {
                devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_ENABLETASKMESSAGE).Value = _ckbTaskMessage.Checked.ToString();
            }
        }


        /// <summary>
        /// Same as the task message option, for the slave auto-restart parameter.
        /// </summary>
        private void _ckbAutoRestart_CheckedChanged(object sender, EventArgs e)
        {
            if (_bReloadActive)
                return;
            
            IConnector devConnector = _ParentFrame.GetConnector(ConnectorId, true);
            if (devConnector != null && devConnector.HostParameterSet.Contains(ETCConstants.ETC_MASTER_SLAVEAUTORESTART))
            {
                devConnector.HostParameterSet.GetParameter(ETCConstants.ETC_MASTER_SLAVEAUTORESTART).Value = _ckbAutoRestart.Checked.ToString();
            }
        }
    }
}
