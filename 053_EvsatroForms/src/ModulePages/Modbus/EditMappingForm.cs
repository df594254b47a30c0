using System;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.DeviceObject;
using Evsatro.Forms.Controls;
using Evsatro.Forms.Util;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.Modbus
{
    /// <summary>
    /// The mapping dialog of a Modbus slave or server: the data start address, the data size and the
    /// IEC start address of one mapping, with their used ranges (the page formats them through
    /// RequestFormattedRangeLabel), the read-only option and, on a TCP server, the IP filters.
    /// </summary>
    public class EditMappingForm : DialogBaseForm
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly ErrorProvider errorProvider = new ErrorProvider();
        private readonly GroupBox settingsGroup = new GroupBox();
        private readonly Label dataStartAddressLabel = new Label();
        private readonly NumericUpDownExtended dataStartAddressNud = new NumericUpDownExtended();
        private readonly Label dataSizeLabel = new Label();
        private readonly NumericUpDownExtended dataSizeNud = new NumericUpDownExtended();
        private readonly Label dataUsedRangeLabel = new Label();
        private readonly Label iecLabel = new Label();
        private readonly NumericUpDownExtended iecNud = new NumericUpDownExtended();
        private readonly Label iecUsedRangeLabel = new Label();
        private readonly CheckBox readOnlyCheck = new CheckBox();
        private readonly Button filterButton = new Button();
        private readonly string _iecUnit;
        private decimal _maxDataStartAddress = 65536;

        /// <summary>
        /// The filter button is offered on a TCP server's mappings only; Modbus I/O (coils, input
        /// status) has its IEC start in bytes, registers in words.
        /// </summary>
        public EditMappingForm(string deviceTypeName, string instanceName, bool isModbusSlave, bool isModbusIo)
        {
            Text = string.Format(CultureInfo.InvariantCulture, Strings.EditMappingForm_Title, deviceTypeName, instanceName);
            lblTitle.Text = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", deviceTypeName, instanceName);
            _iecUnit = isModbusIo ? "%QB" : "%QW";
            ClientSize = new System.Drawing.Size(520, 330);

            settingsGroup.Text = Strings.EditMappingForm_MappingSettings;
            settingsGroup.SetBounds(8, 68, 504, 212);
            PlaceRow(dataStartAddressLabel, dataStartAddressNud, 20);
            PlaceRow(dataSizeLabel, dataSizeNud, 48);
            dataUsedRangeLabel.SetBounds(180, 74, 300, 20);
            PlaceRow(iecLabel, iecNud, 100);
            iecUsedRangeLabel.SetBounds(180, 126, 300, 34);
            readOnlyCheck.SetBounds(12, 160, 300, 22);
            readOnlyCheck.Text = "Read only";
            readOnlyCheck.Visible = false;
            filterButton.SetBounds(12, 184, 120, 24);
            filterButton.Text = "Filters...";
            filterButton.Visible = isModbusSlave;
            settingsGroup.Controls.AddRange(new Control[] { dataUsedRangeLabel, iecUsedRangeLabel, readOnlyCheck, filterButton });
            Controls.Add(settingsGroup);
            settingsGroup.BringToFront();

            dataStartAddressNud.ValueChanged += (sender, e) => UpdateRangeLabels();
            dataSizeNud.ValueChanged += (sender, e) => UpdateRangeLabels();
            iecNud.ValueChanged += (sender, e) => UpdateRangeLabels();
            filterButton.Click += (sender, e) => FilterButtonClick?.Invoke(this, EventArgs.Empty);
            btnOk.Click += OnOkClick;
        }

        public event EventHandler FilterButtonClick;

        /// <summary>Asks the page for the text of the used-range labels ("DataSizeUsedRange", "StartAddressUsedRange").</summary>
        public event EventHandler<EditMappingFormLabelFormatEventArgs> RequestFormattedRangeLabel;

        public NumericUpDown DataStartAddress => dataStartAddressNud;

        public NumericUpDown DataSize => dataSizeNud;

        /// <summary>The IEC start address.</summary>
        public NumericUpDown StartAddress => iecNud;

        /// <summary>The highest data address the block may reach (the start address parameter's maximum).</summary>
        public decimal MaxDataStartAddress => _maxDataStartAddress;

        public bool ReadOnly => readOnlyCheck.Checked;

        /// <summary>Offers the read-only option (coils and holding registers) with its stored state.</summary>
        public void SetupReadOnly(bool readOnly)
        {
            readOnlyCheck.Visible = true;
            readOnlyCheck.Checked = readOnly;
        }

        public void SetupDataStartAddress(IParameter9 parameter)
        {
            new ControlConfig(toolTip).SetNumericUpDown(dataStartAddressLabel, dataStartAddressNud, parameter);
            decimal maxValue;
            _maxDataStartAddress = decimal.TryParse(parameter.MaxValue, NumberStyles.Number, CultureInfo.InvariantCulture, out maxValue) ? maxValue : 65536;
            UpdateRangeLabels();
        }

        public void SetupDataSize(IParameter9 parameter)
        {
            new ControlConfig(toolTip).SetNumericUpDown(dataSizeLabel, dataSizeNud, parameter);
            UpdateRangeLabels();
        }

        public void SetupIec(IParameter9 parameter)
        {
            new ControlConfig(toolTip).SetNumericUpDown(iecLabel, iecNud, parameter);
            iecLabel.Text = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", iecLabel.Text, _iecUnit);
            UpdateRangeLabels();
        }

        /// <summary>While logged in the mapping is only shown: nothing can be changed or confirmed.</summary>
        public void SetReadOnlyForm()
        {
            btnOk.Enabled = false;
            dataStartAddressNud.Enabled = dataSizeNud.Enabled = iecNud.Enabled = readOnlyCheck.Enabled = false;
        }

        private void PlaceRow(Label label, NumericUpDown nud, int top)
        {
            label.SetBounds(12, top + 2, 160, 20);
            nud.SetBounds(180, top, 120, 22);
            settingsGroup.Controls.Add(label);
            settingsGroup.Controls.Add(nud);
        }

        private void UpdateRangeLabels()
        {
            dataUsedRangeLabel.Text = FormatLabel("DataSizeUsedRange");
            iecUsedRangeLabel.Text = FormatLabel("StartAddressUsedRange");
        }

        private string FormatLabel(string id)
        {
            var args = new EditMappingFormLabelFormatEventArgs(id);
            RequestFormattedRangeLabel?.Invoke(this, args);
            return args.Text;
        }

        /// <summary>A data block that ends past the highest data address is refused; the dialog stays open.</summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            if (dataStartAddressNud.Value + dataSizeNud.Value - 1 > _maxDataStartAddress)
            {
                errorProvider.SetError(dataSizeNud, Strings.EditMappingFormDataSizeError);
                DialogResult = DialogResult.None;
                return;
            }
            errorProvider.SetError(dataSizeNud, string.Empty);
        }
    }
}
