/*
 * Edits a set of PLC connection entries kept as plain text lines in the static
 * OPCPlcConfig.OpcPlcText, with the list box showing one name per entry. Selecting an entry first
 * writes the form fields of the previously selected entry (tracked in the static
 * OPCPlcConfig.LastPlcSelected) back into those lines, then fills the fields from the new entry. A
 * redundant entry is stored as three sections: an _PLCA and an _PLCB section plus a group section
 * that names both halves. The check boxes for TCP/IP, redundancy and embedded gateway keep each
 * other consistent by forcing or enabling one another, and OK runs the save step once more before
 * closing.
 */
using CodeBase.Helper;
using iptb;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Resources;
using Evsatro.Utilities;
using static Evsatro.Forms.AP;

namespace Evsatro.Forms.OPCConfig
{
    public partial class OPCConfigForm : Form
    {
        /// <summary>
        /// Maximum number of entries the list box may hold; BtnNewPlcClick refuses to add a 17th.
        /// </summary>
        private const int DevicesLimit = 16;
        /// <summary>
        /// Text compared against the IP boxes so that this loopback value is exempt from validation
        /// on the gateway box and the single PLC box.
        /// </summary>
        private string localhostIp = "127.0.0.1";

        public OPCConfigForm()
        {
            // The designer leaves cbUseTcpIp checked, so unchecking it here raises
            // CbUseTcpIp_CheckedChanged, which enables the PLC name box and disables the PLC IP
            // and port fields.
            this.InitializeComponent();

            this.nudPort.Enabled = false;
            this.cbUseTcpIp.Checked = false;

            Icon = ProductOEMCustomization.FormIcon;

            // Validators are attached only after InitializeComponent, so the designer's initial
            // values are not validated.
            this.tbIpAddress.ValueChanged += this.ValidateDestGateway;
            this.tbIpAddressPlc.ValueChanged += this.ValidateDestIPAddress;
            this.tbIpAddressPlcA.ValueChanged += this.ValidateDestIPAddress;
            this.tbIpAddressPlcB.ValueChanged += this.ValidateDestIPAddress;

            // Invoked directly because the designer never sets cbGatewayEmbedded, so no
            // CheckedChanged fires on its own; with the box unchecked, this also re-enables
            // tbIpAddress and nudPort.
            this.CbGatewayEmbedded_CheckedChanged(this.cbGatewayEmbedded, new EventArgs());
        }

        /// <summary>
        /// Appends a new entry to both the list box and OpcPlcText but does not select it, so the
        /// form fields still belong to the current selection.
        /// </summary>
        private void BtnNewPlcClick(object sender, EventArgs e)
        {
            if (this.lbPlcs.Items.Count >= DevicesLimit)
            {
                string message = string.Format(
                                CultureInfo.InvariantCulture,
                                Strings.OpcConfig_DevicesLimitError);
                Deps.Engine.MessageService.Error(message);
                return;
            }

            // Get a next PLC name.
            string nextPlcName = OPCPlcConfig.NextPlcName(OPCPlcConfig.OpcPlcText, this.tbDescriptionPlc.Text);

            // The list item is the bare name; the text block gets the [PLC:name] header built
            // below.
            this.lbPlcs.Items.Add(nextPlcName);

            // Suppose tha string value is like: PLCN (n: number), we need to get just n as number
            int.TryParse(nextPlcName.Substring(3), NumberStyles.Integer, CultureInfo.InvariantCulture, out int plcNumber);

            // plcNumber comes from the characters after the first three of the generated name; if
            // they are not an integer, TryParse leaves it at 0.
            OPCPlcConfig opcPlcConfig = new OPCPlcConfig(plcNumber)
            {
                PLCName = "[PLC:" + nextPlcName + "]",
                Value0 = OPCPlcConfig.DefaultPlcName,
                GatewayAddress = OPCPlcConfig.DefaultLocalGateway,
            };
            // GetPlcsConfig returns one CRLF-joined string; splitting with RemoveEmptyEntries
            // turns it into lines without blanks.
            string[] newPlcInfo = opcPlcConfig.GetPlcsConfig().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Add a new string[] to the success OPCPlcText with a string.empty to represents a new line intead of \r\n.
            List<string> newOpcPlcInfo = new List<string>(OPCPlcConfig.OpcPlcText) { string.Empty };
            // The empty string inserted just before stands for the blank line that separates
            // sections.
            newOpcPlcInfo.AddRange(newPlcInfo);

            // Replaces the shared array, so every later lookup by name sees the new section.
            OPCPlcConfig.OpcPlcText = newOpcPlcInfo.ToArray();
        }

        /// <summary>
        /// Works in two phases: if the last selected entry still exists, the form fields are
        /// written back into OpcPlcText under its (possibly renamed) description; then the newly
        /// selected entry is read back into the fields. BtnOk_Click and the Delete key path depend
        /// on this same routine.
        /// </summary>
        private void LbPlcsSelectIndexChanged(object sender, EventArgs e)
        {
            List<string> opcPlcTextUpdated = new List<string>(OPCPlcConfig.OpcPlcText);
            // indSelPlc falls back to 0 when nothing is selected, so item 0 must exist; the Delete
            // handler keeps at least one item for this reason.
            int i = 0, indSelPlc = 0;
            OPCPlcConfig opcPlcConfig = new OPCPlcConfig(1);

            // Attribute names (the part before the separator) in the order the load loop needs:
            // PLC port, gateway IP, gateway port, then PLC address or name.
            string[] attributes = new string[] {
                OPCPlcConfig.GetAttributeWithoutValue(opcPlcConfig.Value1),
                OPCPlcConfig.GetAttributeWithoutValue(opcPlcConfig.GatewayAddress),
                OPCPlcConfig.GetAttributeWithoutValue(opcPlcConfig.GatewayPort),
                OPCPlcConfig.GetAttributeWithoutValue(opcPlcConfig.Value0)};

            // Find the index of the selected item.
            indSelPlc = this.lbPlcs.SelectedIndex >= 0 ? this.lbPlcs.SelectedIndex : 0;

            // Verify if it is not the first time the index changed.
            if (!string.IsNullOrEmpty(OPCPlcConfig.LastPlcSelected) && this.lbPlcs.Items.IndexOf(OPCPlcConfig.LastPlcSelected) >= 0)
            {
                // Uses the text box rather than the old list item so a renamed description is
                // saved under its new header.
                opcPlcConfig.PLCName = "[PLC:" + this.tbDescriptionPlc.Text + "]";
                // Each value line is rebuilt as attribute name, separator, form text.
                opcPlcConfig.GatewayAddress = attributes[1] + OPCPlcConfig.CharSeparator + this.tbIpAddress.Text;
                opcPlcConfig.GatewayPort = attributes[2] + OPCPlcConfig.CharSeparator + this.nudPort.Text;
                if (this.cbUseTcpIp.Checked)
                {
                    // With TCP/IP the PLC is addressed by IP and port and the TCP/IP parameter set
                    // is chosen; otherwise only a name is stored in Value0.
                    opcPlcConfig.Value0 = attributes[3] + OPCPlcConfig.CharSeparator + this.tbIpAddressPlc.Text;
                    opcPlcConfig.Value1 = attributes[0] + OPCPlcConfig.CharSeparator + this.nudPortPlc.Text;
                    opcPlcConfig.Parameters = OPCPlcConfig.Parameters2;
                    opcPlcConfig.Parameter0 = OPCPlcConfig.Parameter0UseTcpIp;
                    // An embedded gateway means the gateway address is the PLC's own IP,
                    // overriding the value taken from tbIpAddress.
                    if (this.cbGatewayEmbedded.Checked)
                    {
                        opcPlcConfig.GatewayAddress = attributes[1] + OPCPlcConfig.CharSeparator + this.tbIpAddressPlc.Text;
                        opcPlcConfig.GatewayPort = attributes[2] + OPCPlcConfig.CharSeparator + this.nudPort.Text;
                    }
                }
                else
                {
                    // Without TCP/IP no port line is written, which the load phase later relies on
                    // to detect non-TCP/IP entries.
                    opcPlcConfig.Value0 = attributes[3] + OPCPlcConfig.CharSeparator + this.tbNamePlc.Text;
                }

                // Redundancy overrides the header and address with the A half; the B half is
                // written further down using the same object.
                if (this.cbRedundancy.Checked)
                {
                    opcPlcConfig.PLCName = "[PLC:" + this.tbDescriptionPlc.Text + "_PLCA]";
                    opcPlcConfig.Value0 = attributes[3] + OPCPlcConfig.CharSeparator + this.tbIpAddressPlcA.Text;
                    if (this.cbGatewayEmbedded.Checked)
                    {
                        opcPlcConfig.GatewayAddress = attributes[1] + OPCPlcConfig.CharSeparator + this.tbIpAddressPlcA.Text;
                        opcPlcConfig.GatewayPort = attributes[2] + OPCPlcConfig.CharSeparator + this.nudPort.Text;
                    }
                }

                // Get the parameters of the selected PLC on Listbox and store them on OPCPlcText.
                if (OPCPlcConfig.IsRedundandPlc(OPCPlcConfig.OpcPlcText, OPCPlcConfig.LastPlcSelected))
                {
                    List<string> cPlc = OPCPlcConfig.GetSpecifiedPlc(OPCPlcConfig.OpcPlcText, OPCPlcConfig.LastPlcSelected);
                    string cPlcA = OPCPlcConfig.GetValueWithoutAttribute(cPlc[3].ToString());
                    string cPlcB = OPCPlcConfig.GetValueWithoutAttribute(cPlc[4].ToString());
                    opcPlcTextUpdated = OPCPlcConfig.RemoveSpecifiedPlc(opcPlcTextUpdated.ToArray(), cPlcA);
                    opcPlcTextUpdated = OPCPlcConfig.RemoveSpecifiedPlc(opcPlcTextUpdated.ToArray(), cPlcB);
                }

                // The old section is removed before the new text is appended, so renaming or
                // switching to redundant does not leave duplicates.
                opcPlcTextUpdated = OPCPlcConfig.RemoveSpecifiedPlc(opcPlcTextUpdated.ToArray(), OPCPlcConfig.LastPlcSelected);
                opcPlcTextUpdated.Add(string.Empty);

                string textArrayAux = opcPlcConfig.GetPlcsConfig();

                // Parameter1 and Value1 (the port line) are added by hand only for TCP/IP, after
                // the GetPlcsConfig output.
                textArrayAux = this.cbUseTcpIp.Checked ? textArrayAux + opcPlcConfig.Parameter1 + "\r\n" + opcPlcConfig.Value1 + "\r\n" : textArrayAux;
                opcPlcTextUpdated.AddRange(textArrayAux.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));

                // The redundancy handler forces TCP/IP on, so the B section always gets the port
                // lines at 513.
                if (this.cbRedundancy.Checked)
                {
                    opcPlcConfig.PLCName = "[PLC:" + this.tbDescriptionPlc.Text + "_PLCB]";
                    opcPlcConfig.Value0 = attributes[3] + OPCPlcConfig.CharSeparator + this.tbIpAddressPlcB.Text;
                    if (this.cbGatewayEmbedded.Checked)
                    {
                        opcPlcConfig.GatewayAddress = attributes[1] + OPCPlcConfig.CharSeparator + this.tbIpAddressPlcB.Text;
                        opcPlcConfig.GatewayPort = attributes[2] + OPCPlcConfig.CharSeparator + this.nudPort.Text;
                    }

                    // Add a new string[] to the success OPCPlcText with a string.empty to represents a new line intead of \r\n.
                    opcPlcTextUpdated.Add(string.Empty);

                    textArrayAux = opcPlcConfig.GetPlcsConfig();
                    textArrayAux = textArrayAux + opcPlcConfig.Parameter1 + "\r\n" + opcPlcConfig.Value1 + "\r\n";
                    opcPlcTextUpdated.AddRange(textArrayAux.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));

                    string plcId = this.tbDescriptionPlc.Text;
                    // The group section lists the id, the A and B section names, and the A name
                    // again as its last argument, numbered with the next free group number found
                    // in the lines built so far.
                    string textRedConfig = OPCPlcConfig.GetRedundantConfig(OPCPlcConfig.GetNextRedundantGroupNumber(opcPlcTextUpdated.ToArray()), plcId, plcId + "_PLCA", plcId + "_PLCB", plcId + "_PLCA");

                    opcPlcTextUpdated.Add(string.Empty);
                    opcPlcTextUpdated.AddRange(textRedConfig.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
                }

                // Only here does the saved text replace the shared array; everything above works
                // on a copy.
                OPCPlcConfig.OpcPlcText = opcPlcTextUpdated.ToArray();

                // Get last index selected.
                i = this.lbPlcs.Items.IndexOf(OPCPlcConfig.LastPlcSelected);

                // Update the String of the listbox that changed.
                if (this.lbPlcs.Items[i].ToString() != this.tbDescriptionPlc.Text)
                {
                    // Renames the list item of the entry just saved when its description was
                    // edited.
                    this.lbPlcs.Items[i] = this.tbDescriptionPlc.Text;
                }
            }

            // Recorded before loading so the next selection change knows which entry the fields
            // belong to.
            OPCPlcConfig.LastPlcSelected = this.lbPlcs.Items[indSelPlc].ToString();
            opcPlcTextUpdated = OPCPlcConfig.GetSpecifiedPlc(OPCPlcConfig.OpcPlcText, this.lbPlcs.Items[indSelPlc].ToString());

            bool isRedPlc = OPCPlcConfig.IsRedundandPlc(OPCPlcConfig.OpcPlcText, this.lbPlcs.Items[indSelPlc].ToString());
            string redundantPlc_A = string.Empty, redundantPlc_B = string.Empty;
            if (isRedPlc)
            {
                redundantPlc_A = OPCPlcConfig.GetValueWithoutAttribute(opcPlcTextUpdated[3].ToString());
                redundantPlc_B = OPCPlcConfig.GetValueWithoutAttribute(opcPlcTextUpdated[4].ToString());
                opcPlcTextUpdated = OPCPlcConfig.GetSpecifiedPlc(OPCPlcConfig.OpcPlcText, redundantPlc_A);
            }

            string[] plcParams = opcPlcTextUpdated.ToArray();

            // Loads the parameters of the selected PLC on Listbox.
            this.cbRedundancy.Checked = isRedPlc;
            // Set only when a port line is found; nothing in an entry otherwise records whether
            // TCP/IP was used.
            bool isTcpIpCommEnabled = false;
            string value;
            // The outer order matters: the port is read first to set isTcpIpCommEnabled, and the
            // gateway IP before Value0 so the embedded-gateway comparison at 582 sees the loaded
            // gateway.
            for (i = 0; i < attributes.Length; i++)
            {
                for (int j = 0; j < plcParams.Length; j++)
                {
                    // A line with no separator, or one starting with it, yields a null attribute
                    // and is skipped.
                    int index = plcParams[j].IndexOf(OPCPlcConfig.CharSeparator);
                    string plcAttribute = index > 0 ? plcParams[j].Substring(0, index) : null;

                    if (plcAttribute != null && plcAttribute.Equals(attributes[i]))
                    {
                        // Remove the atribute from the value.
                        value = OPCPlcConfig.GetValueWithoutAttribute(plcParams[j]);
                        // Each branch breaks after the first matching line, so only the first
                        // occurrence of an attribute is used.
                        if (attributes[i] == attributes[0]) // PLC Port
                        {
                            isTcpIpCommEnabled = true;
                            this.nudPortPlc.Text = value;
                            break;
                        }
                        else if (attributes[i] == attributes[1]) // Gtw Ip
                        {
                            // A value that NetworkHelper cannot parse as an address is replaced
                            // with the default local gateway value.
                            this.tbIpAddress.Text = NetworkHelper.GetIPAddress(value) != null ? value : OPCPlcConfig.GetValueWithoutAttribute(OPCPlcConfig.DefaultLocalGateway);
                            break;
                        }
                        else if (attributes[i] == attributes[2]) // Gtw Port
                        {
                            this.nudPort.Text = value;
                            break;
                        }
                        else if (attributes[i] == attributes[3])
                        {
                            if (value.Equals(this.tbIpAddress.Text))
                            {
                                this.cbGatewayEmbedded.Checked = true;
                            }
                            else
                            {
                                this.cbGatewayEmbedded.Checked = false;
                            }

                            // Value0 goes to the A box for a redundant entry, the single IP box
                            // for a TCP/IP entry, or the name box otherwise.
                            if (isTcpIpCommEnabled)
                            {
                                if (isRedPlc)
                                {
                                    this.tbIpAddressPlcA.Text = NetworkHelper.GetIPAddress(value) != null ? value : OPCPlcConfig.GetValueWithoutAttribute(OPCPlcConfig.DefaultLocalGateway);
                                }
                                else
                                {
                                    this.tbIpAddressPlc.Text = NetworkHelper.GetIPAddress(value) != null ? value : OPCPlcConfig.GetValueWithoutAttribute(OPCPlcConfig.DefaultLocalGateway);
                                }
                            }
                            else
                            {
                                this.tbNamePlc.Text = value;
                            }

                            this.cbUseTcpIp.Checked = isTcpIpCommEnabled;
                            break;
                        }
                    }
                }
            }

            // Fields not used by the loaded entry are reset to their defaults so stale values from
            // the previous entry do not get saved under this one.
            if (!isRedPlc)
            {
                this.tbIpAddressPlcA.Text = OPCPlcConfig.DefaultPlcAAddress;
                this.tbIpAddressPlcB.Text = OPCPlcConfig.DefaultPlcBAddress;
            }
            else
            {
                opcPlcTextUpdated = OPCPlcConfig.GetSpecifiedPlc(OPCPlcConfig.OpcPlcText, redundantPlc_B);
                this.tbIpAddressPlcB.Text = NetworkHelper.GetIPAddress(OPCPlcConfig.GetValueWithoutAttribute(opcPlcTextUpdated[12].ToString())) != null ? OPCPlcConfig.GetValueWithoutAttribute(opcPlcTextUpdated[12].ToString()) : OPCPlcConfig.DefaultPlcBAddress;
                this.tbIpAddressPlc.Text = OPCPlcConfig.DefaultPlcAddress;
            }

            // Set last so the description box always matches the list item now held in
            // LastPlcSelected.
            this.tbDescriptionPlc.Text = this.lbPlcs.Items[indSelPlc].ToString();
        }

        /// <summary>
        /// Delete removes the selected entry's text; when it is redundant, its _PLCA and _PLCB
        /// sections go first, then the group section.
        /// </summary>
        private void LbPlcsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // At least one entry must remain because the selection handler reads item 0 when
                // nothing is selected.
                if (this.lbPlcs.Items.Count <= 1)
                {
                    string message = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.OpcConfig_UnableRemove);
                    Deps.Engine.MessageService.Error(message);
                    return;
                }

                // Delete the selected PLC on the listBox.
                if (this.lbPlcs.SelectedIndex >= 0)
                {
                    string selectedPlc = this.lbPlcs.SelectedItem.ToString();

                    if (OPCPlcConfig.IsRedundandPlc(OPCPlcConfig.OpcPlcText, selectedPlc))
                    {
                        // Remove the plcA and plcB from opcPlcTextUpdated.
                        OPCPlcConfig.OpcPlcText = OPCPlcConfig.RemovePlcSpecified(OPCPlcConfig.OpcPlcText, selectedPlc + "_PLCA");
                        OPCPlcConfig.OpcPlcText = OPCPlcConfig.RemovePlcSpecified(OPCPlcConfig.OpcPlcText, selectedPlc + "_PLCB");
                    }

                    // Remove the unique PLC or the redundant PLCId from opcPlcTextUpdated.
                    OPCPlcConfig.OpcPlcText = OPCPlcConfig.RemovePlcSpecified(OPCPlcConfig.OpcPlcText, selectedPlc);

                    this.lbPlcs.Items.RemoveAt(this.lbPlcs.SelectedIndex);
                    // Selecting item 0 raises the selection handler; LastPlcSelected still names
                    // the deleted entry, which is no longer in the list, so the save phase is
                    // skipped and item 0 is simply loaded.
                    this.lbPlcs.SetSelected(0, true);
                }
            }
        }

        /// <summary>
        /// Fills the gateway and PLC fields from the primary project's device settings; it changes
        /// only the form fields, and OpcPlcText is updated later by the save phase.
        /// </summary>
        private void BtnReadConfigClick(object sender, EventArgs e)
        {
            var actualProject = Deps.Engine.Projects.PrimaryProject;
            if (actualProject == null)
            {
                Deps.Engine.MessageService.Error(Strings.OpcConfig_InvalidProject);
                return;
            }

            // The gateway's driver parameters 0 and 1 are read as its IP address and TCP port.
            var device = CoDeSysDeviceHelper.GetNextoPlcDevice(actualProject.Handle, false);
            var gateway = Deps.OnlineMgr.GetGateway(device.CommunicationSettings.Gateway);
            if (gateway == null)
            {
                Deps.Engine.MessageService.Error(Strings.OpcConfig_InvalidActivePath);
                return;
            }

            string ipAddressTcpIp = ((object)gateway.DriverParameters[0]).ToString();
            string tcpPort = ((object)gateway.DriverParameters[1]).ToString();

            // An unparsable gateway address falls back to the default local gateway value.
            this.tbIpAddress.Text = NetworkHelper.GetIPAddress(ipAddressTcpIp) != null ? ipAddressTcpIp : OPCPlcConfig.GetValueWithoutAttribute(OPCPlcConfig.DefaultLocalGateway);
            this.nudPort.Text = tcpPort;

            var cpu = CoDeSysDeviceHelper.GetCpuDevice(actualProject.Handle);
            var ethernetConnector = ((_3S.ElreVia.Core.Objects.IObject)EthernetHelper.GetEthernetConnector(cpu, EthernetChannelId.Channel1)).MetaObject.Object as _3S.ElreVia.DeviceObject.IExplicitConnector;

            // Either cluster redundancy or CPU redundancy is enough to take the redundant branch.
            bool isRedundantProject = RedundancyHelper.IsClusterRedundantEnabled(actualProject.Handle);
            bool isCpuRedundancyEnable = RedundancyHelper.IsCpuRedundancyEnable(ParameterHelper.GetCpu(actualProject.Handle, ((_3S.ElreVia.Core.Objects.IObject)CoDeSysDeviceHelper.GetCpuDevice(actualProject.Handle)).MetaObject.ObjectGuid));

            // In the plain case the address comes from connector parameter 1 and redundancy is
            // turned off with TCP/IP on.
            if (!isRedundantProject && !isCpuRedundancyEnable)
            {
                // Read the IPAddress of the PLC of the project and fill the corresponding field.
                string ipAddressPLC = NetworkHelper.GetIPAddress(ParameterHelper.GetConnectorParameter(1L, ethernetConnector).Value).ToString();
                this.cbRedundancy.Checked = false;

                this.cbUseTcpIp.Checked = true;

                this.tbIpAddressPlc.Text = ipAddressPLC;
            }
            else
            {
                // Read the two IP Addresses of the redundant PLC of the project and fill the corresponding fields.
                _3S.ElreVia.DeviceObject.IParameter6 redundantPLC_A = ParameterHelper.GetConnectorParameter(4L, ethernetConnector);
                _3S.ElreVia.DeviceObject.IParameter8 redundantPLC_B = ParameterHelper.GetConnectorParameter(5L, ethernetConnector);

                string tcpIpEthA = NetworkHelper.GetIPAddress(redundantPLC_A.Value).ToString();
                string tcpIpEthB = NetworkHelper.GetIPAddress(redundantPLC_B.Value).ToString();
                // Checking redundancy also forces TCP/IP on through CbRedundancy_CheckedChanged.
                this.cbRedundancy.Checked = true;

                this.tbIpAddressPlcA.Text = tcpIpEthA;
                this.tbIpAddressPlcB.Text = tcpIpEthB;
            }

            // The PLC port is always reset to the default, whichever branch ran.
            this.nudPortPlc.Text = OPCPlcConfig.GetValueWithoutAttribute(OPCPlcConfig.DefaultPlcPort);
        }

        /// <summary>
        /// TCP/IP selects between IP plus port and a PLC name; the two field groups are never
        /// enabled together by this handler.
        /// </summary>
        private void CbUseTcpIp_CheckedChanged(object sender, EventArgs e)
        {
            this.tbIpAddressPlc.Enabled = this.cbUseTcpIp.Checked;
            this.nudPortPlc.Enabled = this.cbUseTcpIp.Checked;
            this.tbNamePlc.Enabled = !this.cbUseTcpIp.Checked;
        }

        /// <summary>
        /// Runs two independent checks, so an invalid duplicate can raise two error messages; focus
        /// is moved back but leaving is not cancelled.
        /// </summary>
        private void TbDescriptionPlc_Leave(object sender, EventArgs e)
        {
            // Names are compared case-insensitively against every other item, so "Line1" clashes
            // with "LINE1".
            for (int i = 0; i < this.lbPlcs.Items.Count; i++)
            {
                if (i != this.lbPlcs.SelectedIndex && this.lbPlcs.Items[i].ToString().Equals(this.tbDescriptionPlc.Text, StringComparison.OrdinalIgnoreCase))
                {
                    string message = string.Format(
                        CultureInfo.InvariantCulture,
                        Strings.OpcConifg_PlcDescriptionAlreadyExist);
                    Deps.Engine.MessageService.Error(message);
                    this.tbDescriptionPlc.Focus();
                    break;
                }
            }

            // Rejects an empty name, a leading digit or underscore, any _PLCA or _PLCB part (those
            // suffixes name the halves of a redundant entry), and characters outside the pattern;
            // "Line_1" passes, "1Line" and "x_plcb" fail.
            Regex matchValidChars = new Regex("^[a-zA-Z0-9-_]*$");
            if (string.IsNullOrEmpty(this.tbDescriptionPlc.Text)
                || char.IsNumber(this.tbDescriptionPlc.Text[0])
                || this.tbDescriptionPlc.Text[0] == '_'
                || (this.tbDescriptionPlc.Text.IndexOf("_PLCA", StringComparison.OrdinalIgnoreCase) >= 0)
                || (this.tbDescriptionPlc.Text.IndexOf("_PLCB", StringComparison.OrdinalIgnoreCase) >= 0)
                || !matchValidChars.IsMatch(this.tbDescriptionPlc.Text))
            {
                string message = string.Format(
                    CultureInfo.InvariantCulture,
                    Strings.OpcConfig_InvalidPlcDescription);
                Deps.Engine.MessageService.Error(message);
                this.tbDescriptionPlc.Focus();
            }
        }

        /// <summary>
        /// Redundancy forces TCP/IP on and locks it; unchecking unlocks TCP/IP only if the embedded
        /// gateway is not also holding it.
        /// </summary>
        private void CbRedundancy_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbRedundancy.Checked)
            {
                this.cbUseTcpIp.Checked = true;
                this.cbUseTcpIp.Enabled = false;
            }
            else
            {
                if (!this.cbGatewayEmbedded.Checked)
                {
                    this.cbUseTcpIp.Enabled = true;
                }
            }

            this.tbIpAddressPlcA.Enabled = this.cbRedundancy.Checked;
            this.tbIpAddressPlcB.Enabled = this.cbRedundancy.Checked;
            // Runs after cbUseTcpIp is forced on, whose handler would have enabled tbIpAddressPlc;
            // this line disables it again while redundancy uses the A and B boxes.
            this.tbIpAddressPlc.Enabled = !this.cbRedundancy.Checked;
        }

        /// <summary>
        /// An embedded gateway takes its address from the PLC IP at save time, so the gateway
        /// fields are disabled and TCP/IP is forced.
        /// </summary>
        private void CbGatewayEmbedded_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbGatewayEmbedded.Checked)
            {
                this.cbUseTcpIp.Checked = true;
                this.cbUseTcpIp.Enabled = false;
                this.tbIpAddress.Enabled = false;
                this.nudPort.Enabled = false;
            }
            else
            {
                // Same lock sharing as in the redundancy handler: TCP/IP stays locked while either
                // box is checked.
                if (!this.cbRedundancy.Checked)
                {
                    this.cbUseTcpIp.Enabled = true;
                }

                this.tbIpAddress.Enabled = true;
                this.nudPort.Enabled = true;
            }
        }

        /// <summary>
        /// Shared by the single, A and B PLC address boxes.
        /// </summary>
        private void ValidateDestIPAddress(object sender, EventArgs e)
        {
            IPTextBox ipTextBox = sender as IPTextBox;
            // Loopback is exempt only for the single PLC box; in the A or B box it is still
            // validated.
            bool isLocalHostAddress = ipTextBox.Name == this.tbIpAddressPlc.Name && ipTextBox.Text == this.localhostIp;

            // A disabled box has its error cleared, so hidden fields never keep a stale error
            // icon.
            if (ipTextBox.Enabled && !isLocalHostAddress)
            {
                this.ValidateIpAddress(ipTextBox, string.Empty);
            }
            else
            {
                this.errorProvider.SetError(ipTextBox, string.Empty);
            }
        }

        /// <summary>
        /// Shows or clears the error icon next to the box; the bool result is ignored by its
        /// caller.
        /// </summary>
        private bool ValidateIpAddress(IPTextBox iptb, string labelName)
        {
            IPAddress ipAddress = null;
            ErrorMessage errorMessage = null;

            if (!NetworkHelper.CheckValidIPAddress(iptb.Text, labelName, ref ipAddress, ref errorMessage))
            {
                this.errorProvider.SetError(iptb, errorMessage.ShortMessage);
                return false;
            }

            this.errorProvider.SetError(iptb, string.Empty);
            return true;
        }

        /// <summary>
        /// Same pattern as the PLC check, but uses gateway rules from EthernetHelper and exempts
        /// loopback for the gateway box.
        /// </summary>
        private void ValidateDestGateway(object sender, EventArgs e)
        {
            IPTextBox ipTextBox = sender as IPTextBox;

            if (ipTextBox.Enabled && ipTextBox.Text != this.localhostIp)
            {
                this.ValidateGateway(ipTextBox);
            }
            else
            {
                this.errorProvider.SetError(ipTextBox, string.Empty);
            }
        }

        private bool ValidateGateway(IPTextBox iptb)
        {
            IPAddress ipAddressPLC = null;
            ErrorMessage errorMessage = null;

            if (!EthernetHelper.CheckValidGatewayAddress(iptb.Text, out ipAddressPLC, out errorMessage))
            {
                this.errorProvider.SetError(iptb, errorMessage.ShortMessage);
                return false;
            }

            this.errorProvider.SetError(iptb, string.Empty);
            return true;
        }

        /// <summary>
        /// Re-runs the save phase so edits to the selected entry reach OpcPlcText before the dialog
        /// closes with OK.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            this.LbPlcsSelectIndexChanged(this.lbPlcs, EventArgs.Empty);
            this.Close();
        }
    }
}
