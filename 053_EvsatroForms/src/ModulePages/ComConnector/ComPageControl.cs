/*
 * A user control that shows serial port settings for a connector (type, data bits, baud rate, stop
 * bits, parity and mode) as drop-down lists. Callers fill each list through its Setup method, load
 * current values with Reload, and read selections back through the Get properties; filling and
 * reading both go through one shared ControlConfig. Every selection change revalidates the visible
 * children and raises OnChange, and data bits and baud rate also raise their own events. Automatic
 * validation is disabled, so the data/stop bits check runs only from that explicit
 * ValidateChildren call and shows its result through the ErrorProvider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.Util;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.ComConnector
{
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "TODO: Fix and remove this when possible.")]
    [TypeGuid("b5bb33b8-eac3-44ee-b4b8-f9c4c699e253")]
    public partial class ComPageControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Upper bound on data bits plus stop bits plus one parity bit; for example 8 + 2 + 1 = 11
        /// is accepted, while a total of 12 is rejected.
        /// </summary>
        private const int MaxSerialDataBits = 11;

        /// <summary>
        /// Shared helper behind every Setup method and Get property, and the parity check in
        /// validation.
        /// </summary>
        private ControlConfig _controlConfig;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComPageControl"/> class.
        /// </summary>
        public ComPageControl()
        {
            // Must run first, because it creates every control the following lines subscribe to
            // and resize.
            this.InitializeComponent();
            this._controlConfig = new ControlConfig();

            this.cmbType.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
            // Data bits gets only its own handler, which then calls the common handler itself, so
            // OnChange is raised once per change and not twice.
            this.cmbDataBits.SelectedValueChanged += new EventHandler(this.ComboboxDataBits_SelectedValueChanged);
            this.cmbBaudrate.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
            // Baud rate has two handlers, subscribed in this order: the common one runs first,
            // then the baud-rate-specific event is raised.
            this.cmbBaudrate.SelectedValueChanged += new EventHandler(this.CmbBaudRate_SelectedValueChanged);
            this.cmbMode.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
            this.cmbParity.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
            this.cmbStopBits.SelectedValueChanged += new System.EventHandler(this.ComboBox_SelectedValueChanged);
            // Sizes the fourth layout column to the error icon's width so the icon has room next
            // to the controls.
            this.gpbSerialPortLayout.ColumnStyles[3].Width = this.errorProvider.Icon.Width;
            // Clicking empty space on the control or its layout moves focus to the layout panel.
            this.Click += new System.EventHandler(this.ComPageControl_Click);
            this.gpbSerialPortLayout.Click += new System.EventHandler(this.ComPageControl_Click);
            this.gpbSerialPortLayout.Focus();
        }

        /// <summary>
        /// Raised after any selection change, with this control as sender and empty args, whether
        /// or not validation passed.
        /// </summary>
        public event EventHandler OnChange;

        public event EventHandler OnAdvanced;

        /// <summary>
        /// Raised with the data bits combo box as sender, before validation and OnChange run.
        /// </summary>
        public event EventHandler OnDataBitsChanged;

        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Identifier name is correct")]
        public event EventHandler OnCmbBaudRate_SelectedValueChanged;

        /// <summary>
        /// Value comes from ControlConfig rather than from the combo box Text; the other Get
        /// properties work the same way.
        /// </summary>
        public string GetTypeValue
        {
            get
            {
                return this._controlConfig.GetComboBoxValue(this.cmbType);
            }
        }

        public string GetDataBitsValue
        {
            get
            {
                return this._controlConfig.GetComboBoxValue(this.cmbDataBits);
            }
        }

        public string GetBaudrateValue
        {
            get
            {
                return this._controlConfig.GetComboBoxValue(this.cmbBaudrate);
            }
        }

        public string GetStopBitsValue
        {
            get
            {
                return this._controlConfig.GetComboBoxValue(this.cmbStopBits);
            }
        }

        public string GetParityValue
        {
            get
            {
                return this._controlConfig.GetComboBoxValue(this.cmbParity);
            }
        }

        public string GetModeValue
        {
            get
            {
                return this._controlConfig.GetComboBoxValue(this.cmbMode);
            }
        }

        public void SetupType(IParameter parameter)
        {
            this._controlConfig.SetComboBox(lblType, this.cmbType, parameter, true);

            // Guarantees a type is selected after filling; on an empty list, assigning index 0
            // throws ArgumentOutOfRangeException.
            if (this.cmbType.SelectedIndex < 0)
            {
                this.cmbType.SelectedIndex = 0;
            }
        }

        public void SetupDataBits(IParameter parameter)
        {
            this._controlConfig.SetComboBox(lblNDataBits, this.cmbDataBits, parameter, true);
        }

        public void SetupBaudrate(IParameter parameter)
        {
            // Unlike the other Setup methods, this passes false as the last argument to
            // SetComboBox.
            this._controlConfig.SetComboBox(lblBaudrate, this.cmbBaudrate, parameter, false);
        }

        public void SetupStopBits(IParameter parameter)
        {
            this._controlConfig.SetComboBox(lblNStopBits, cmbStopBits, parameter, true);
        }

        public void SetupParity(_3S.ElreVia.DeviceObject.IParameter parameter)
        {
            this._controlConfig.SetComboBox(lblParity, cmbParity, parameter, true);
        }

        public void SetupMode(_3S.ElreVia.DeviceObject.IParameter parameter)
        {
            this._controlConfig.SetComboBox(lblMode, cmbMode, parameter, true);
        }

        public string GetOnlineHelpKeyword()
        {
            // No keyword is offered; help is located through GetOnlineHelpUrl.
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.Serial.chm::/Serial/Serial.htm";
        }

        private void ComPageControl_Click(object sender, EventArgs e)
        {
            this.gpbSerialPortLayout.Focus();
        }

        private void BtnAdvanced_Click(object sender, EventArgs e)
        {
            if (this.OnAdvanced != null)
            {
                this.OnAdvanced(sender, e);
            }
        }

        private void ComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // Runs Validating on the visible children, so the data/stop bits check is rechecked
            // after any change, including parity, which counts toward the bit total.
            this.ValidateChildren(ValidationConstraints.Visible);

            if (this.OnChange != null)
            {
                this.OnChange(this, System.EventArgs.Empty);
            }
        }

        private void CmbBaudRate_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.OnCmbBaudRate_SelectedValueChanged != null)
            {
                this.OnCmbBaudRate_SelectedValueChanged(sender, e);
            }
        }

        private void ComboboxDataBits_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.OnDataBitsChanged != null)
            {
                this.OnDataBitsChanged(sender, e);
            }

            this.ComboBox_SelectedValueChanged(sender, e);
        }

        /// <summary>
        /// Only data bits and mode are locked; the other four lists stay editable.
        /// </summary>
        public void SetModification(bool isReadOnly)
        {
            this.cmbDataBits.Enabled = !isReadOnly;
            this.cmbMode.Enabled = !isReadOnly;
        }

        public void Reload(IConnector connector)
        {
            // Connector parameter ids used here: 1 type, 4 data bits, 2 baud rate, 5 stop bits, 3
            // parity, 7 mode.
            IParameter6 typeParameter = ParameterHelper.GetConnectorParameter(1L, connector);
            IParameter6 dataBitsParamter = ParameterHelper.GetConnectorParameter(4L, connector);
            IParameter6 baudrateParameter = ParameterHelper.GetConnectorParameter(2L, connector);
            IParameter6 stopBitsParameter = ParameterHelper.GetConnectorParameter(5L, connector);
            IParameter6 parityParameter = ParameterHelper.GetConnectorParameter(3L, connector);
            IParameter6 modeParameter = ParameterHelper.GetConnectorParameter(7L, connector);

            // Each Text assignment that changes the selection fires SelectedValueChanged, so
            // validation and OnChange can run once per list during a reload.
            this.cmbDataBits.Text = dataBitsParamter.EnumerationValue.VisibleName;
            this.cmbType.Text = typeParameter.EnumerationValue.VisibleName;
            this.cmbBaudrate.Text = baudrateParameter.EnumerationValue.VisibleName;
            this.cmbStopBits.Text = stopBitsParameter.EnumerationValue.VisibleName;
            this.cmbParity.Text = parityParameter.EnumerationValue.VisibleName;
            this.cmbMode.Text = modeParameter.EnumerationValue.VisibleName;
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1116:SplitParametersMustStartOnLineAfterDeclaration", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1118:ParameterMustNotSpanMultipleLines", Justification = "TODO: Fix and remove this when possible.")]
        private void CmbDataBitsStopBits_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Sender is the data bits or stop bits combo box under validation; errors attach to it
            // and to parity. e.Cancel is never set, so a failed check only shows an error icon and
            // does not keep focus.
            bool validationPassed = true;
            ComboBox invalidCmb = sender as ComboBox;

            string dataBitsValue = this.cmbDataBits.Text;
            string stopBitsValue = this.cmbStopBits.Text;

            // When either list is empty nothing is checked, and any error shown earlier is left in
            // place.
            if (dataBitsValue.Length > 0 && stopBitsValue.Length > 0)
            {
                // If data bits is 5 bits per char, 2 stop bits are not allowed!
                if (dataBitsValue == "5" && stopBitsValue == "2")
                {
                    // Rejects 5 data bits with 2 stop bits; parity plays no part in this rule, so
                    // its error is cleared.
                    validationPassed = false;

                    this.errorProvider.SetError(invalidCmb, string.Format(CultureInfo.InvariantCulture, Strings.ComPageControl_DataStopBits_Invalid, dataBitsValue, stopBitsValue));
                    this.cmbParity.Dock = DockStyle.Fill;
                    this.errorProvider.SetError(this.cmbParity, string.Empty);
                }
                else if (dataBitsValue != "5" && stopBitsValue == "1.5")
                {
                    // 1.5 stop bits are accepted only with 5 data bits; for example, 8 data bits
                    // with 1.5 stop bits fails here.
                    validationPassed = false;

                    this.errorProvider.SetError(invalidCmb, string.Format(CultureInfo.InvariantCulture, Strings.ComPageControl_DataStopBits_Invalid, dataBitsValue, stopBitsValue));
                    this.cmbParity.Dock = DockStyle.Fill;
                    this.errorProvider.SetError(this.cmbParity, string.Empty);
                }
                else
                {
                    // Decimal parsing with the invariant culture reads "1.5" with a dot separator
                    // regardless of the user's locale; text that is not a number throws
                    // FormatException.
                    decimal numDataBits = decimal.Parse(dataBitsValue, CultureInfo.InvariantCulture);
                    decimal numStopBits = decimal.Parse(stopBitsValue, CultureInfo.InvariantCulture);
                    // Parity adds one bit unless its ControlConfig value is "0"; for example, 7
                    // data + 2 stop + parity gives 10.
                    decimal sumBits = numDataBits + numStopBits + (this._controlConfig.GetComboBoxValue(this.cmbParity) == "0" ? 0 : 1);

                    if (sumBits > MaxSerialDataBits)
                    {
                        validationPassed = false;
                        string message = Strings.ComPageControl_BitsPerChar_Invalid;
                        // The same message goes on parity too, since changing parity can bring the
                        // total back within the limit.
                        this.errorProvider.SetError(invalidCmb, message);
                        this.errorProvider.SetError(this.cmbParity, message);
                    }
                }

                // If it passes validation set it back to normal aspect.
                if (validationPassed)
                {
                    // Clears only the sender and parity; the other of the two lists is rechecked
                    // and cleared in its own Validating call from ValidateChildren.
                    invalidCmb.Dock = DockStyle.Fill;
                    this.errorProvider.SetError(invalidCmb, string.Empty);
                    this.cmbParity.Dock = DockStyle.Fill;
                    this.errorProvider.SetError(this.cmbParity, string.Empty);
                }
            }
        }
    }
}
