/*
 * Loads Ethernet-over-EtherCAT settings from a connector's host parameter set into WinForms
 * controls, tracks user edits, and writes the values back on commit, creating any missing
 * parameters in an "EoE" section. Reload sets _bReloadActive while it fills the controls, so the
 * change handlers those assignments trigger do not mark the page dirty. SetProjectChange sets
 * _bChanged, and Save checks that flag before writing anything. OnOffControls enables or disables
 * controls from the virtual-port checkbox and the IP-port choice, and fills in a default MAC built
 * from the slave address whenever the MAC field is all zero. ConnectorEditorFrame and ConnectorId
 * must be assigned before Reload, Save or any change handler runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using _3S.ElreVia.Core;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Application;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.PlcLogicObject;
using Evsatro.CYTATRO;
namespace _3S.ElreVia.Ethercat
{
    /// <summary>
    /// This class represents the EoE settings page located in the tabctrl of the EtherCAT slave connector editor.
    /// </summary>
    [AssociatedOnlineHelpTopic("core.DeviceEditorEtherCat.Editor.chm::/core_deviceeditorethercat_editor_home.htm")]
    public class EOESettingsPage : UserControl, IEditorPage, IEditorPageAppearance
    {
        /// <summary>
        /// Supplies the connector and the associated device object. Reload, Save and
        /// SetProjectChange dereference it without a null check.
        /// </summary>
        private IConnectorEditorFrame _ParentFrame = null;
        /// <summary>
        /// Selects which connector of the frame this page edits. It is passed to every GetConnector
        /// call.
        /// </summary>
        private int _ConnectorId = 0;
        /// <summary>
        /// Optional. OnOffControls consults its XmlHelper only when it is non-null.
        /// </summary>
        private EthercatSlaveConnectorEditor _editor = null;
        /// <summary>
        /// True while Reload assigns control values, so the TextChanged and CheckedChanged handlers
        /// fired by those assignments leave _bChanged untouched.
        /// </summary>
        private bool _bReloadActive;
        /// <summary>
        /// Set by SetProjectChange and cleared by Save when it commits. While it is false, Save
        /// writes nothing.
        /// </summary>
        private bool _bChanged;
        /// <summary>
        /// Supplies the last two bytes of the default MAC. It persists across reloads: when the
        /// address parameter is absent, the previous value is kept and is not recomputed unless it
        /// is 0.
        /// </summary>
        private int _iSlaveAddress = 0; 

        /// <summary>
        /// Creates a new instance of class EOESettingsPage
        /// </summary>
        public EOESettingsPage()
        {
            // Builds the controls and wires their change events. The switch-port radio button
            // starts checked, so it stays selected unless Reload checks _rbIPPort.
            InitializeComponent();
        }
        /// <summary>
        /// Gets or sets the connector editor frame.
        /// </summary>
        /// <value>The connector editor frame.</value>
        public IConnectorEditorFrame ConnectorEditorFrame
        {
            get { return this._ParentFrame; }
            set { this._ParentFrame = value; }
        }
        public int ConnectorId
        {
            get { return this._ConnectorId; }
            set { this._ConnectorId = value; }
        }
        internal EthercatSlaveConnectorEditor Editor
        {
            get { return this._editor; }
            set { this._editor = value; }
        }
        /// <summary>
        /// Reloads the class parameters.
        /// </summary>
        public void Reload()
        {
            // The empty catch means any exception, such as a null connector or a failed cast,
            // silently stops filling the remaining controls. The finally block still clears
            // _bReloadActive.
            try
            {
                // Must be set before any control is assigned below, because each assignment fires
                // a handler that would otherwise flag a change.
                this._bReloadActive = true;

                IConnector connector = this.ConnectorEditorFrame.GetConnector(this.ConnectorId, false);
                // This is a direct cast, so an associated object that is not an IObject throws and
                // ends the reload.
                IMetaObject device = ((_3S.ElreVia.Core.Objects.IObject)this.ConnectorEditorFrame.GetAssociatedDeviceObject(false)).MetaObject;

               // A stored physical address takes priority. int.TryParse writes 0 when the text is
               // not a number, which then triggers the auto-address fallback below.
               if (connector.HostParameterSet.Contains(ETCConstants.ETC_PHYSADRPARAADR))
               {
                   string strAdr = (connector.HostParameterSet.GetParameter(ETCConstants.ETC_PHYSADRPARAADR) as _3S.ElreVia.DeviceObject.IDataElement).Value;
                   if (!string.IsNullOrEmpty(strAdr))
                   {
                       int.TryParse(strAdr, out _iSlaveAddress);
                   }
               }
               // Fallback address: the auto address plus 1001. For example, an auto address of 0
               // gives 1001 (0x03E9), so OnOffControls would put 0x03 and 0xE9 in MAC bytes 4 and
               // 5. If device is null, the address stays 0.
               if (_iSlaveAddress == 0 && device != null)
               {
                   _iSlaveAddress = ETCHelper.CalculateAutoAddress(device.ObjectGuid, device.ProjectHandle) + 1001;
               }

               IParameter parameter = null;

               // The flag is stored as a Boolean string. TryParse yields false for any text other
               // than "True" or "False" (case-insensitive), which unchecks the box. A change in
               // Checked runs OnOffControls through the checkbox handler.
               if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_ENABLED))
                {
                    parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_ENABLED);
                    if (!String.IsNullOrEmpty(parameter.Value))
                    {
                        bool bParam;
                        Boolean.TryParse(parameter.Value, out bParam);
                        this._ckbVirtualPort.Checked = bParam;
                    }
                }
               // MAC and IP values are read only when EoE is enabled. When it is disabled, the IP
               // controls keep their current bytes and OnOffControls zeroes the MAC text.
               if (this._ckbVirtualPort.Checked)
               {
                   // If the MAC parameter is missing or empty, the textbox shows tMac's unset
                   // value, and OnOffControls may then replace an all-zero value with the
                   // generated default.
                   MacAddress tMac = new MacAddress();
                   if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_VIRTUALMACID))
                   {
                       parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_VIRTUALMACID);
                       if (!String.IsNullOrEmpty(parameter.Value))
                       {
                           byte[] m_macAddress = PrmDataUtil.ConvertStringToArray(parameter.Value, 6);
                           tMac.SetMacAddress(m_macAddress);
                       }
                   }
                   // Setting Text fires _tbVirtualMACId_TextChanged, which validates the text and
                   // may rewrite it in dashed form. The change flag is not set here because reload
                   // is active.
                   _tbVirtualMACId.Text = tMac.GetDashedMacAddress();

                   // Only _rbIPPort is assigned; _rbSwitchPort is not touched directly by this
                   // block.
                   if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_IPPORTENABLED))
                   {
                       parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_IPPORTENABLED);
                       if (!String.IsNullOrEmpty(parameter.Value))
                       {
                           bool bParam;
                           Boolean.TryParse(parameter.Value, out bParam);
                           _rbIPPort.Checked = bParam;
                       }
                   }

                   // Each address parameter is converted to exactly four bytes for its
                   // IPAddressControl. The subnet mask, gateway and DNS server blocks below follow
                   // the same pattern.
                   if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_IPADDRESS))
                   {
                       parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_IPADDRESS);
                       if (!String.IsNullOrEmpty(parameter.Value))
                       {
                           byte[] m_hostAddress = PrmDataUtil.ConvertStringToArray(parameter.Value, 4);
                           this._IpAddress.SetAddressBytes(m_hostAddress);
                       }
                   }
                   if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_SUBNETMASK))
                   {
                       parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_SUBNETMASK);
                       if (!String.IsNullOrEmpty(parameter.Value))
                       {
                           byte[] m_subnetMask = PrmDataUtil.ConvertStringToArray(parameter.Value, 4);
                           this._SubnetMask.SetAddressBytes(m_subnetMask);
                       }
                   }

                   if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_DEFAULTGATEWAY))
                   {
                       parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_DEFAULTGATEWAY);
                       if (!String.IsNullOrEmpty(parameter.Value))
                       {
                           byte[] m_gateway = PrmDataUtil.ConvertStringToArray(parameter.Value, 4);
                           this._DefaultGateway.SetAddressBytes(m_gateway);
                       }
                   }

                   if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_DNSSERVER))
                   {
                       parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_DNSSERVER);
                       if (!String.IsNullOrEmpty(parameter.Value))
                       {
                           byte[] m_dnsServer = PrmDataUtil.ConvertStringToArray(parameter.Value, 4);
                           this._DNSServer.SetAddressBytes(m_dnsServer);
                       }
                   }
               }

                // The DNS name is read whatever the EoE flag says. Save stores it wrapped in
                // single quotes, so every quote is stripped here; for example, 'plc1' becomes
                // plc1.
                if (connector.HostParameterSet.Contains(ETCConstants.ETC_EOE_DNSNAME))
                {
                    parameter = connector.HostParameterSet.GetParameter(ETCConstants.ETC_EOE_DNSNAME);
                    if (!String.IsNullOrEmpty(parameter.Value))
                    {
						this._tbDNSName.Text = parameter.Value.Replace("'", "");
                    }
                }
                // With no stored name, the device name is used, cut to 31 characters to match the
                // std:STRING(31) type that Save declares. A 40-character name keeps its first 31
                // characters. A null device throws here and is swallowed by the catch.
                if (String.IsNullOrEmpty(_tbDNSName.Text))
                {
                    string dnsName = device.Name;
                    if (dnsName.Length > 31)
                    {
                        dnsName = dnsName.Substring(0, 31);
                    }
                    _tbDNSName.Text = dnsName;
                }
                // Called explicitly because the checkbox's CheckedChanged event fires only when
                // Checked actually changes value, which may not happen during a reload.
                OnOffControls();
            }
            catch
            {
            }
            finally
            {
                // Cleared in finally so that a failed reload does not leave the page ignoring
                // every later user edit.
                this._bReloadActive = false;
            }
        }

        /// <summary>
        /// Saves the EoE parameters.
        /// </summary>
        /// <param name="bCommit">If true commit changes</param>
        public void Save(bool bCommit)
        {
            // Writes only when the caller commits and a handler has flagged a change. The flag is
            // cleared before writing, so a later Save writes again only after a new edit.
            if (bCommit && _bChanged)
            {
                this._bChanged = false;

                IConnector connector = ConnectorEditorFrame.GetConnector(ConnectorId, true);
                if (connector != null)
                {
                    _3S.ElreVia.DeviceObject.IParameterSection section = null;

                    _3S.ElreVia.DeviceObject.IParameterSet2 paramSet = null;
                    _3S.ElreVia.DeviceObject.IStringTable stringTable = null;
                    // A failed cast is swallowed and leaves paramSet or stringTable null. A null
                    // paramSet skips all writes below.
                    try
                    {
                        paramSet = (_3S.ElreVia.DeviceObject.IParameterSet2)connector.HostParameterSet;
                        stringTable = (paramSet as IParameterSet2).StringTable;
                    }
                    catch
                    {
                    }
                    // Every parameter created below is placed in this one "EoE" section, which is
                    // fetched or created once per save.
                    section = SectionHelper.GetOrCreateSection(paramSet, null, "EoE");

                    if (paramSet != null)
                    {
                        // Each parameter follows the same steps: look it up, create it with RW
                        // access and its declared type if it is absent, then write the control's
                        // value as a string.
                        IParameter parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_ENABLED);

                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE is enabled " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoEEnabled"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_ENABLED, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:BOOL", section);
                        }

                        if (parameter != null)
                        {
                            // bool.ToString gives "True" or "False", which Reload's
                            // Boolean.TryParse reads back.
                            parameter.Value = _ckbVirtualPort.Checked.ToString();
                        }
                        parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_VIRTUALMACID);
                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE virtual Mac ID " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoEVirtualMACID"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_VIRTUALMACID, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:ARRAY[0..5] OF BYTE", section);
                        }

                        if (parameter != null)
                        {
                            // Invalid MAC text leaves the stored parameter value unchanged. While
                            // the user types, the error provider marks the textbox instead.
                            MacAddress mac = new MacAddress(this._tbVirtualMACId.Text);
                            if (mac.IsValid)
                            {
                                parameter.Value = PrmDataUtil.ConvertArrayToString(mac.GetMacAddressArray);
                            }
                        }


                        // The IP-port flag and the address values below are written even when EoE
                        // is disabled. They take whatever the controls currently hold.
                        parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_IPPORTENABLED);
                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE IP Port is enabled " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoEIPPortEnabled"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_IPPORTENABLED, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:BOOL", section);
                        }

                        if (parameter != null)
                        {
                            parameter.Value = _rbIPPort.Checked.ToString();
                        }


                        parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_IPADDRESS);
                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE IP address " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoEIPAddress"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_IPADDRESS, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:ARRAY[0..3] OF BYTE", section);
                        }

                        if (parameter != null)
                        {
                            // Each IP control's four bytes are turned into the string form that
                            // Reload parses back with ConvertStringToArray.
                            parameter.Value = PrmDataUtil.ConvertArrayToString(this._IpAddress.GetAddressBytes());
                        }

                        parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_SUBNETMASK);
                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE Subnet mask " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoESubnetMask"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_SUBNETMASK, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:ARRAY[0..3] OF BYTE", section);
                        }

                        if (parameter != null)
                        {
                            parameter.Value = PrmDataUtil.ConvertArrayToString(_SubnetMask.GetAddressBytes());
                        }

                        parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_DEFAULTGATEWAY);
                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE default gateway " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoEDefaultGateway"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_DEFAULTGATEWAY, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:ARRAY[0..3] OF BYTE", section);
                        }

                        if (parameter != null)
                        {
                            parameter.Value = PrmDataUtil.ConvertArrayToString(_DefaultGateway.GetAddressBytes());
                        }

                        parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_DNSSERVER);
                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE DNS server " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoEDNSServer"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_DNSSERVER, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:ARRAY[0..3] OF BYTE", section);
                        }

                        if (parameter != null)
                        {
                            parameter.Value = PrmDataUtil.ConvertArrayToString(this._DNSServer.GetAddressBytes());
                        }

                        parameter = paramSet.GetParameter(ETCConstants.ETC_EOE_DNSNAME);
                        if (parameter == null)
                        {
                            IStringRef description = stringTable.CreateStringRef("", "", "EOE DNS name " );
                            IStringRef name = stringTable.CreateStringRef("", "", "EoEDNSName"); 
                            parameter = paramSet.AddParameter(ETCConstants.ETC_EOE_DNSNAME, name, description, AccessRight.RW, AccessRight.RW, ChannelType.Unknown, "std:STRING(31)", section);
                        }

                        if (parameter != null)
						{
							// Wrapped in single quotes, which Reload strips again; for example,
							// text plc1 is stored as 'plc1'.
							parameter.Value = "'" + this._tbDNSName.Text + "'";
						}
                    }
                }
            }
        }

        /// <summary>
        /// Handles Control property.
        /// </summary>
        public Control Control
        {
            get
            {
                // The page hosts itself as the control embedded in the editor's tab.
                return this;
            }
        }

        /// <summary>
        /// Handles Icon property.
        /// </summary>
        public Icon Icon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Handles PageName property.
        /// </summary>
        public string PageName
        {
            get
            {
                // Localized display name taken from the resource strings.
                return Strings.EtherCATEoEPageName;
            }
        }
        public string PageIdentifier
        {
            // A fixed identifier that does not depend on the UI language.
            get { return "EthercatEoEEditorPage"; }
        }

        /// <summary>
        /// Both radio buttons share one container, so one click changes both of them. OnOffControls
        /// and SetProjectChange can therefore run once from each handler.
        /// </summary>
        private void _rbIPPort_CheckedChanged(object sender, EventArgs e)
        {
            this.OnOffControls();
            this.SetProjectChange();
        }

        private void _rbSwitchPort_CheckedChanged(object sender, EventArgs e)
        {
            this.OnOffControls();
            this.SetProjectChange();
        }

        /// <summary>
        /// Marks the change first. OnOffControls then rewrites the MAC text, whose TextChanged
        /// handler can also call SetProjectChange when the text is valid.
        /// </summary>
        private void _ckbVirtualPort_CheckedChanged(object sender, EventArgs e)
        {
            this.SetProjectChange();
            this.OnOffControls();
        }

        /// <summary>
        /// Validates on every edit. Invalid text shows the error and does not mark a change. Valid
        /// text clears the error, is normalized to dashed form and marks the page changed.
        /// </summary>
        private void _tbVirtualMACId_TextChanged(object sender, EventArgs e)
        {
            MacAddress mac = new MacAddress(this._tbVirtualMACId.Text);
            if (!mac.IsValid)
            {
                this.errorProvider1.SetError(this._tbVirtualMACId, Evsatro.CYTATRO.Strings.Wrong_MACAddress);
            }
            else
            {
                this.errorProvider1.SetError(this._tbVirtualMACId, null);
                this._tbVirtualMACId.Text = mac.GetDashedMacAddress();
                this.SetProjectChange();
            }
        }

        /// <summary>
        /// Any field edit in an IP control only marks the page changed. The bytes are read from the
        /// control when Save runs.
        /// </summary>
        private void _IpAddress_FieldChangedEvent(object sender, _3S.ElreVia.Controls.Controls.FieldChangedEventArgs e)
        {
            this.SetProjectChange();
        }

        private void _SubnetMask_FieldChangedEvent(object sender, _3S.ElreVia.Controls.Controls.FieldChangedEventArgs e)
        {
            this.SetProjectChange();
        }

        private void _DefaultGateway_FieldChangedEvent(object sender, _3S.ElreVia.Controls.Controls.FieldChangedEventArgs e)
        {
            this.SetProjectChange();
        }

        private void _DNSServer_FieldChangedEvent(object sender, _3S.ElreVia.Controls.Controls.FieldChangedEventArgs e)
        {
            this.SetProjectChange();
        }

        /// <summary>
        /// Any edit to the DNS name marks the page changed, including the assignments OnOffControls
        /// makes only outside a reload.
        /// </summary>
        private void _tbDNSName_TextChanged(object sender, EventArgs e)
        {
            this.SetProjectChange();
        }

        /// <summary>
        /// Does nothing while Reload is filling the controls. Otherwise it requests the connector
        /// with true, discards the result, and sets the flag that Save checks.
        /// </summary>
        private void SetProjectChange()
        {
            if (!this._bReloadActive)
            {
                this.ConnectorEditorFrame.GetConnector(this.ConnectorId, true);
                this._bChanged = true;
            }
        }
        /// <summary>
        /// Derives every enabled state from the checkbox and the radio buttons, and keeps the MAC
        /// text consistent with the EoE flag.
        /// </summary>
        private void OnOffControls()
        {
            // The MAC is editable only while EoE is enabled.
            this._tbVirtualMACId.Enabled = this._ckbVirtualPort.Checked;

            MacAddress mac = new MacAddress(this._tbVirtualMACId.Text);

            if (this._tbVirtualMACId.Enabled)
            {
                // Only an all-zero MAC gets the default: four fixed bytes followed by the slave
                // address, high byte first. For example, 1001 (0x03E9) yields 02-01-05-10-03-E9.
                // The byte casts drop any bits above 16.
                if (mac.FirstDWord == 0 && mac.SecondDWord == 0)
                {
                    byte[] defMac = new byte[] { 0x02, 0x01, 0x05, 0x10, 0, 0 };
                    defMac[4] = (byte)(this._iSlaveAddress >> 8);         //highbyte
                    defMac[5] = (byte)(this._iSlaveAddress & 0xFF);		  //lowbyte
                    mac.SetMacAddress(defMac);
                }
            }
            else
            {
                // Disabling EoE shows an all-zero MAC. Re-enabling it then regenerates the default
                // from _iSlaveAddress.
                mac.SetMacAddress(new byte[] { 0, 0, 0, 0, 0, 0 });
            }
            // This assignment fires _tbVirtualMACId_TextChanged, which can mark a change when no
            // reload is active.
            _tbVirtualMACId.Text = mac.GetDashedMacAddress();

            bool bIPEditRequired = false;
            if (_editor != null)
            {
                if (_editor.XmlHelper.NeedsEoEIPAddress())
                { //some slaves need eoe only with ipport-usage
                    bIPEditRequired = true;
                }
            }
            // When the device requires IP-port mode, both radio buttons are locked so the user
            // cannot switch away from it.
            this._rbIPPort.Enabled = this._ckbVirtualPort.Checked && !bIPEditRequired;
            this._rbSwitchPort.Enabled = this._ckbVirtualPort.Checked && !bIPEditRequired;

            if (bIPEditRequired)
            {
                // If _rbIPPort was not already checked, this fires its CheckedChanged, which
                // re-enters OnOffControls and SetProjectChange.
                this._rbIPPort.Checked = true;
            }

            // The IP group, which also contains the DNS name textbox, is editable only with EoE on
            // and IP-port mode selected.
            if (this._ckbVirtualPort.Checked && this._rbIPPort.Checked)
            {
                this._grpIPSettings.Enabled = true;
            }
            else
            {
                this._grpIPSettings.Enabled = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds errorProvider1, which InitializeComponent registered with it, so
            // disposing the container releases the error provider.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


	#region Control-Variables

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox _grpSettings;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox _ckbVirtualPort;
        private System.Windows.Forms.TextBox _tbVirtualMACId;
        /// <summary>
        /// Together with _rbSwitchPort, this selects the mode. Only _rbIPPort's state is stored, as
        /// the IP-port flag.
        /// </summary>
        private System.Windows.Forms.RadioButton _rbIPPort;
        private System.Windows.Forms.RadioButton _rbSwitchPort;
        private _3S.ElreVia.Controls.Controls.IPAddressControl _SubnetMask;
        private _3S.ElreVia.Controls.Controls.IPAddressControl _IpAddress;
        private System.Windows.Forms.Label _lblDNSName;
        private System.Windows.Forms.Label _lblDNSServer;
        private System.Windows.Forms.Label _lblDefaultGateway;
        private System.Windows.Forms.Label _lblSubnetMask;
        private System.Windows.Forms.Label _lblIPAddress;
        private System.Windows.Forms.TextBox _tbDNSName;
        private _3S.ElreVia.Controls.Controls.IPAddressControl _DNSServer;
        private _3S.ElreVia.Controls.Controls.IPAddressControl _DefaultGateway;
        /// <summary>
        /// Holds the IP address, subnet mask, gateway, DNS server and DNS name controls.
        /// OnOffControls enables or disables it as a whole.
        /// </summary>
        private System.Windows.Forms.GroupBox _grpIPSettings;
        /// <summary>
        /// Shows the invalid-MAC message next to _tbVirtualMACId.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EOESettingsPage));
			this._grpSettings = new System.Windows.Forms.GroupBox();
			this._grpIPSettings = new System.Windows.Forms.GroupBox();
			this._lblDNSName = new System.Windows.Forms.Label();
			this._lblDNSServer = new System.Windows.Forms.Label();
			this._lblDefaultGateway = new System.Windows.Forms.Label();
			this._lblSubnetMask = new System.Windows.Forms.Label();
			this._lblIPAddress = new System.Windows.Forms.Label();
			this._tbDNSName = new System.Windows.Forms.TextBox();
			this._DNSServer = new _3S.ElreVia.Controls.Controls.IPAddressControl();
			this._DefaultGateway = new _3S.ElreVia.Controls.Controls.IPAddressControl();
			this._SubnetMask = new _3S.ElreVia.Controls.Controls.IPAddressControl();
			this._IpAddress = new _3S.ElreVia.Controls.Controls.IPAddressControl();
			this._rbIPPort = new System.Windows.Forms.RadioButton();
			this._rbSwitchPort = new System.Windows.Forms.RadioButton();
			this._tbVirtualMACId = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this._ckbVirtualPort = new System.Windows.Forms.CheckBox();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this._grpSettings.SuspendLayout();
			this._grpIPSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// _grpSettings
			// 
			this._grpSettings.Controls.Add(this._grpIPSettings);
			this._grpSettings.Controls.Add(this._rbIPPort);
			this._grpSettings.Controls.Add(this._rbSwitchPort);
			this._grpSettings.Controls.Add(this._tbVirtualMACId);
			this._grpSettings.Controls.Add(this.label1);
			this._grpSettings.Controls.Add(this._ckbVirtualPort);
			resources.ApplyResources(this._grpSettings, "_grpSettings");
			this._grpSettings.Name = "_grpSettings";
			this._grpSettings.TabStop = false;
			//
			// _grpIPSettings
			//
			this._grpIPSettings.Controls.Add(this._lblDNSName);
			this._grpIPSettings.Controls.Add(this._lblDNSServer);
			this._grpIPSettings.Controls.Add(this._lblDefaultGateway);
			this._grpIPSettings.Controls.Add(this._lblSubnetMask);
			this._grpIPSettings.Controls.Add(this._lblIPAddress);
			this._grpIPSettings.Controls.Add(this._tbDNSName);
			this._grpIPSettings.Controls.Add(this._DNSServer);
			this._grpIPSettings.Controls.Add(this._DefaultGateway);
			this._grpIPSettings.Controls.Add(this._SubnetMask);
			this._grpIPSettings.Controls.Add(this._IpAddress);
			resources.ApplyResources(this._grpIPSettings, "_grpIPSettings");
			this._grpIPSettings.Name = "_grpIPSettings";
			this._grpIPSettings.TabStop = false;
			//
			// _lblDNSName
			//
			resources.ApplyResources(this._lblDNSName, "_lblDNSName");
			this._lblDNSName.Name = "_lblDNSName";
			//
			// _lblDNSServer
			//
			resources.ApplyResources(this._lblDNSServer, "_lblDNSServer");
			this._lblDNSServer.Name = "_lblDNSServer";
			//
			// _lblDefaultGateway
			//
			resources.ApplyResources(this._lblDefaultGateway, "_lblDefaultGateway");
			this._lblDefaultGateway.Name = "_lblDefaultGateway";
			//
			// _lblSubnetMask
			//
			resources.ApplyResources(this._lblSubnetMask, "_lblSubnetMask");
			this._lblSubnetMask.Name = "_lblSubnetMask";
			//
			// _lblIPAddress
			//
			resources.ApplyResources(this._lblIPAddress, "_lblIPAddress");
			this._lblIPAddress.Name = "_lblIPAddress";
			//
			// _tbDNSName
			//
			resources.ApplyResources(this._tbDNSName, "_tbDNSName");
			this._tbDNSName.Name = "_tbDNSName";
			this._tbDNSName.TextChanged += new System.EventHandler(this._tbDNSName_TextChanged);
			//
			// _DNSServer
			//
			this._DNSServer.AddressBytes = new byte[]{0, 0, 0, 0};
			this._DNSServer.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this._DNSServer, "_DNSServer");
			this._DNSServer.MinimumSize = new System.Drawing.Size(136, 20);
			this._DNSServer.Name = "_DNSServer";
			this._DNSServer.ReadOnly = false;
			this._DNSServer.FieldChangedEvent += new System.EventHandler<_3S.ElreVia.Controls.Controls.FieldChangedEventArgs>(this._DNSServer_FieldChangedEvent);
			//
			// _DefaultGateway
			//
			this._DefaultGateway.AddressBytes = new byte[]{0, 0, 0, 0};
			this._DefaultGateway.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this._DefaultGateway, "_DefaultGateway");
			this._DefaultGateway.MinimumSize = new System.Drawing.Size(136, 20);
			this._DefaultGateway.Name = "_DefaultGateway";
			this._DefaultGateway.ReadOnly = false;
			this._DefaultGateway.FieldChangedEvent += new System.EventHandler<_3S.ElreVia.Controls.Controls.FieldChangedEventArgs>(this._DefaultGateway_FieldChangedEvent);
			//
			// _SubnetMask
			//
			this._SubnetMask.AddressBytes = new byte[]{0, 0, 0, 0};
			this._SubnetMask.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this._SubnetMask, "_SubnetMask");
			this._SubnetMask.MinimumSize = new System.Drawing.Size(136, 20);
			this._SubnetMask.Name = "_SubnetMask";
			this._SubnetMask.ReadOnly = false;
			this._SubnetMask.FieldChangedEvent += new System.EventHandler<_3S.ElreVia.Controls.Controls.FieldChangedEventArgs>(this._SubnetMask_FieldChangedEvent);
			//
			// _IpAddress
			//
			this._IpAddress.AddressBytes = new byte[]{0, 0, 0, 0};
			this._IpAddress.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this._IpAddress, "_IpAddress");
			this._IpAddress.MinimumSize = new System.Drawing.Size(136, 20);
			this._IpAddress.Name = "_IpAddress";
			this._IpAddress.ReadOnly = false;
			this._IpAddress.FieldChangedEvent += new System.EventHandler<_3S.ElreVia.Controls.Controls.FieldChangedEventArgs>(this._IpAddress_FieldChangedEvent);
			//
			// _rbIPPort
			//
			resources.ApplyResources(this._rbIPPort, "_rbIPPort");
			this._rbIPPort.Name = "_rbIPPort";
			this._rbIPPort.UseVisualStyleBackColor = true;
			this._rbIPPort.CheckedChanged += new System.EventHandler(this._rbIPPort_CheckedChanged);
			//
			// _rbSwitchPort
			//
			resources.ApplyResources(this._rbSwitchPort, "_rbSwitchPort");
			this._rbSwitchPort.Checked = true;
			this._rbSwitchPort.Name = "_rbSwitchPort";
			this._rbSwitchPort.TabStop = true;
			this._rbSwitchPort.UseVisualStyleBackColor = true;
			this._rbSwitchPort.CheckedChanged += new System.EventHandler(this._rbSwitchPort_CheckedChanged);
			//
			// _tbVirtualMACId
			//
			resources.ApplyResources(this._tbVirtualMACId, "_tbVirtualMACId");
			this._tbVirtualMACId.Name = "_tbVirtualMACId";
			this._tbVirtualMACId.TextChanged += new System.EventHandler(this._tbVirtualMACId_TextChanged);
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			//
			// _ckbVirtualPort
			//
			resources.ApplyResources(this._ckbVirtualPort, "_ckbVirtualPort");
			this._ckbVirtualPort.Name = "_ckbVirtualPort";
			this._ckbVirtualPort.UseVisualStyleBackColor = true;
			this._ckbVirtualPort.CheckedChanged += new System.EventHandler(this._ckbVirtualPort_CheckedChanged);
			//
			// errorProvider1
			//
			this.errorProvider1.ContainerControl = this;
			//
			// EOESettingsPage
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._grpSettings);
			this.Name = "EOESettingsPage";
			this._grpSettings.ResumeLayout(false);
			this._grpSettings.PerformLayout();
			this._grpIPSettings.ResumeLayout(false);
			this._grpIPSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
		}
        #endregion
    }
}
