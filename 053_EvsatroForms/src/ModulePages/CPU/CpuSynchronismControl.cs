/*
 * Binds a connector's SNTP and time-zone settings to the controls laid out in the designer part of
 * this class. Reload reads two connector parameters through ParameterHelper and pushes their
 * sub-element values into the controls via ControlConfig. Save reads the controls back and writes
 * strings into the same parameters. Handlers attached in OnLoad raise Dirty on each edit, and the
 * enable checkbox switches the other SNTP controls on or off. The IP boxes are checked whenever
 * they change or the group is toggled, and any failure is shown through the error provider.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Evsatro.Forms.ModulePages.CPU
{
    public partial class CpuSynchronismControl : UserControl, _3S.ElreVia.Core.OnlineHelp.IHasAssociatedOnlineHelpTopic
    {
        #region Non visual control fields
        private Util.ControlConfig _controlConfig;
        /// <summary>
        /// Set for the duration of Reload; a nested Reload call made while it is set returns
        /// without doing anything.
        /// </summary>
        private bool loading;
        #endregion

        #region Contructors
        public CpuSynchronismControl()
        {
            InitializeComponent();
            // Built around the designer's tool tip, so InitializeComponent must run first.
            _controlConfig = new Util.ControlConfig(this.toolTip);
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the original sender and arguments when a bound control changes, but only
        /// once OnLoad has attached the handlers.
        /// </summary>
        public event EventHandler Dirty;
        #endregion

        #region Public methods
        public void Reload(_3S.ElreVia.DeviceObject.IConnector conn)
        {
            if (!this.loading)
            {
                this.loading = true;

                // Parameters
                var parameter = Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2147484929L, conn);

                // When the SNTP parameter is absent, the SNTP controls keep whatever values they
                // already had.
                if (parameter != null)
                {
                    _controlConfig.SetCheckBox(this.chkEnableSntp, parameter, "SNTP_SERVICE_ENABLE_DISABLE");
                    _controlConfig.SetNumericUpDown(this.lblSntpPeriod, this.nudSntpPeriod, parameter, "PERIOD_FOR_SNTP_SYNCHRONIZATION");
                    _controlConfig.SetNumericUpDown(this.lblSntpMinError, this.nudSntpMinError, parameter, "MIN_ERROR_BEFORE_CLOCK_UPDATE");
                    _controlConfig.SetIPAddress(this.lblSntpFirstServer, this.iptbSntpFirstServer, parameter, "IP_ADD_OF_FIRST_SNTP_SERVER");
                    _controlConfig.SetIPAddress(this.lblSntpSecondServer, this.ipTextBox2, parameter, "IP_ADD_OF_SECOND_SNTP_SERVER");
                }

                // When the time-zone parameter is missing, its label is disabled and its box
                // hidden, so the time zone cannot be edited.
                _3S.ElreVia.DeviceObject.IDataElement parTimeZone = Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2147605042L, conn);
                if(parTimeZone != null)
                {
                    _controlConfig.SetTextBoxTimeZone(this.lblTimeZone, this.tzTimeZone, parTimeZone);
                }
                else
                {
                    this.lblTimeZone.Enabled = false;
                    this.tzTimeZone.Visible = false;
                }

                // Syncs the enabled state with the freshly loaded checkbox and re-runs IP
                // validation; nulls are passed because the handler ignores its arguments.
                UpdatePageFieldsState(null, null);

                this.loading = false;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", Justification = "TODO: Fix and remove this when possible.")]
        public void Save(_3S.ElreVia.DeviceObject.IConnector conn)
        {
            // Joins the two time-zone parts with a dot, e.g. {"03","30"} becomes "03.30"; indexes
            // 0 and 1 must exist.
            string timezone = this.tzTimeZone.TZStringArray[0] + "." + this.tzTimeZone.TZStringArray[1];

            // Parameters
            _3S.ElreVia.DeviceObject.IDataElement parEl = Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2147484929L, conn);
            if (parEl != null)
            {
                // A checked box is stored as "1" and an unchecked one as "0".
                parEl.SubElements["SNTP_SERVICE_ENABLE_DISABLE"].Value = Convert.ToInt32(this.chkEnableSntp.Checked).ToString(System.Globalization.CultureInfo.InvariantCulture);
                parEl.SubElements["PERIOD_FOR_SNTP_SYNCHRONIZATION"].Value = this.nudSntpPeriod.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                parEl.SubElements["MIN_ERROR_BEFORE_CLOCK_UPDATE"].Value = this.nudSntpMinError.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // TIMEZONE is written into this parameter only when the separate time-zone
                // parameter exists; every sub-element key used here must exist in parEl.
                if (Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2147605042L, conn) != null)
                {
                    parEl.SubElements["TIMEZONE"].Value = timezone;
                }
                parEl.SubElements["IP_ADD_OF_FIRST_SNTP_SERVER"].Value = Devices.Configurations.Helpers.ParameterHelper.FromIPAddress(this.iptbSntpFirstServer.Text);
                parEl.SubElements["IP_ADD_OF_SECOND_SNTP_SERVER"].Value = Devices.Configurations.Helpers.ParameterHelper.FromIPAddress(this.ipTextBox2.Text);
            }

            // The same timezone string is also written to the time-zone parameter itself.
            _3S.ElreVia.DeviceObject.IDataElement parTimeZone = Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(2147605042L, conn);
            if (parTimeZone != null)
            {
                parTimeZone.Value = timezone;
            }
        }

        public string GetOnlineHelpKeyword()
        {
            // No keyword is given; help is found through the URL below.
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.CPs.chm::/Synchronism.htm";
        }
        #endregion

        #region Event handlers
        private void OnValueChanged(object sender, EventArgs e)
        {
            // Forwards the event only when there is a subscriber.
            if (this.Dirty != null)
            {
                this.Dirty(sender, e);
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Dirty flag setting (always mark as dirty if any parameter changes)
            this.chkEnableSntp.CheckedChanged += OnValueChanged;
            // Handlers run in the order they are attached, so Dirty is raised before the field
            // states and IP validation are updated.
            this.chkEnableSntp.CheckedChanged += UpdatePageFieldsState;
            this.nudSntpPeriod.ValueChanged += OnValueChanged;
            this.nudSntpMinError.ValueChanged += OnValueChanged;
            this.tzTimeZone.ValueChanged += OnValueChanged;
            this.iptbSntpFirstServer.ValueChanged += OnValueChanged;
            this.iptbSntpFirstServer.ValueChanged += ValidateIpTextBox1;
            this.ipTextBox2.ValueChanged += OnValueChanged;
            this.ipTextBox2.ValueChanged += ValidateIpTextBox2;
        }

        private void UpdatePageFieldsState(object sender, EventArgs e)
        {
            var enable = this.chkEnableSntp.Checked;

            // Every control in the SNTP layout except the checkbox follows the checkbox, labels
            // included.
            foreach (var ctrl in this.sntpConfigurationLayout.Controls.Cast<Control>().Where(ctrl => ctrl != this.chkEnableSntp))
            {
                ctrl.Enabled = enable;
            }

            ResumeLayout(true);

            // Both addresses are rechecked because disabling a box clears its error, and enabling
            // it may reveal an invalid address.
            ValidateIpAddress(iptbSntpFirstServer, lblSntpFirstServer.Text);
            ValidateIpAddress(ipTextBox2, lblSntpSecondServer.Text);
        }

        private void ValidateIpTextBox1(object sender, EventArgs e) { ValidateIpAddress((iptb.IPTextBox)sender, lblSntpFirstServer.Text); }
        private void ValidateIpTextBox2(object sender, EventArgs e) { ValidateIpAddress((iptb.IPTextBox)sender, lblSntpSecondServer.Text); }

        private bool ValidateIpAddress(iptb.IPTextBox iptb, string labelName)
        {
            var enable = iptb.Enabled;
            var visible = iptb.Visible;
            var text = iptb.Text;

            // Disabled or hidden boxes are not checked; their error is cleared and true is
            // returned.
            if (enable && visible)
            {
                System.Net.IPAddress ipAddress = null;
                CodeBase.Helper.ErrorMessage message = null;
                if (!CodeBase.Helper.NetworkHelper.CheckValidIPAddress(text, labelName, ref ipAddress, ref message))
                {
                    // Shows the short message beside the box; the callers here ignore the returned
                    // false.
                    this.epIps.SetError(iptb, message.ShortMessage);
                    return false;
                }
            }

            this.epIps.SetError(iptb, string.Empty);
            return true;
        }
        #endregion
    }
}
