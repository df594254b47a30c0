using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Evsatro.Devices;
using Evsatro.Devices.Modbus;
using Evsatro.Forms.Controls;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Forms.ModulePages.Modbus
{
    public class EditMappingData : UserControl
    {
        #region Fields

        private int _dataStartAddressParamId;
        private int _dataSizeParamId;
        private int _iecVarParamId;
        private int _errorCount;
        private char _useIecVarSize;
        private char _location;
        private int _maxDataStartAddress;
        private bool _inEditMode;
        private ModbusDataType _dataType;
        private ModbusFunctionType _oldFunction;

        private IContainer components;
        private TableLayoutPanel mainLayout;
        private Label dataStartAddressLabel;
        private Label dataSizeLabel;
        private NumericUpDownExtended dataStartAddressNud;
        private NumericUpDownExtended dataSizeNud;
        private Label dataUsedRangeLabel;
        private Label iecVariableLabel;
        private NumericUpDownExtended iecVariableText;
        private Label iecVarExtraInfoLabel;
        private ToolTip toolTip;
        private ErrorProvider errorProvider;

        #endregion


        #region Constructor

        /// <summary>
        ///   Initializes a new instance of the <see cref="EditMappingData" /> class.
        /// </summary>
        public EditMappingData()
        {
            InitializeComponent();
        }

        #endregion


        #region Events

        public event EventHandler HasErrorChange;
        public event EventHandler<FormatTextEventArgs> UpdateDataAddressRangeLabel;
        public event EventHandler<FormatTextEventArgs> UpdateIecAddressExtraInfoLabel;
        public event EventHandler<ValidateEventArgs> ValidateIecAddress;

        #endregion


        #region Properties

        /// <summary>
        ///   Gets or sets the data start address parameter identifier.
        /// </summary>
        /// <value>
        ///   The data start address parameter identifier.
        /// </value>
        public int DataStartAddressParamId
        {
            get
            {
                return _dataStartAddressParamId;
            }
            set
            {
                _dataStartAddressParamId = value;
            }
        }

        /// <summary>
        ///   Gets or sets the data size parameter identifier.
        /// </summary>
        /// <value>
        ///   The data size parameter identifier.
        /// </value>
        public int DataSizeParamId
        {
            get
            {
                return _dataSizeParamId;
            }
            set
            {
                _dataSizeParamId = value;
            }
        }

        /// <summary>
        ///   Gets or sets the IEC address parameter identifier.
        /// </summary>
        /// <value>
        ///   The IEC address parameter identifier.
        /// </value>
        public int IecVarParamId
        {
            get
            {
                return _iecVarParamId;
            }
            set
            {
                _iecVarParamId = value;
            }
        }

        /// <summary>
        ///   Gets or sets the size of the use iec variable.
        /// </summary>
        /// <value>
        ///   The size of the use iec variable.
        /// </value>
        public char UseIecVarSize
        {
            get
            {
                return _useIecVarSize;
            }
            set
            {
                _useIecVarSize = value;
                IecVariableAddress.DecimalPlaces = value == 'X' ? 1 : 0;
                UpdateStartAddressExtraInfo();
            }
        }

        public char Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }

        /// <summary>
        ///   Gets a value indicating whether this instance has error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has error; otherwise, <c>false</c>.
        /// </value>
        public bool HasError
        {
            get
            {
                return _errorCount > 0;
            }
        }

        /// <summary>
        ///   Gets the data start address.
        /// </summary>
        /// <value>
        ///   The data start address.
        /// </value>
        public NumericUpDown DataStartAddress
        {
            get
            {
                return dataStartAddressNud;
            }
        }

        public int MaxDataStartAddress
        {
            get
            {
                return _maxDataStartAddress;
            }
        }

        public NumericUpDown DataSize
        {
            get
            {
                return dataSizeNud;
            }
        }

        /// <summary>
        ///   Gets the start iec variable address.
        /// </summary>
        /// <value>
        ///   The start iec variable address.
        /// </value>
        public NumericUpDown IecVariableAddress
        {
            get
            {
                return iecVariableText;
            }
        }

        /// <summary>
        ///   Gets or sets the start iec variable.
        /// </summary>
        /// <value>
        ///   The start iec variable (IecStartAddress).
        /// </value>
        public string IecVariableValue
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "%{0}{1}{2}", Location, UseIecVarSize, IecVariableAddress.Text);
            }
            set
            {
                IecVariable iecVar = new IecVariable(value);
                Location = iecVar.Location;
                UseIecVarSize = iecVar.Size;
                if (iecVar.IsBit)
                {
                    IecVariableAddress.Text = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", iecVar.Address.ToString(CultureInfo.InvariantCulture), iecVar.Bit.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    IecVariableAddress.Text = iecVar.Address.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        ///   Gets or sets the display text of the label for the IEC address.
        /// </summary>
        /// <value>
        ///   The display text of the label for the IEC address.
        /// </value>
        public string IecVariableAddressFieldName
        {
            get
            {
                return iecVariableLabel.Text;
            }
            set
            {
                iecVariableLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the display text of the label for the start address.
        /// </summary>
        /// <value>
        /// The display text of the label for the start address.
        /// </value>
        public string DataStarAddressFieldName
        {
            get
            {
                return dataStartAddressLabel.Text;
            }
            set
            {
                dataStartAddressLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the display text of the label for the size.
        /// </summary>
        /// <value>
        /// The display text of the label for the size.
        /// </value>
        public string DataSizeFieldName
        {
            get
            {
                return dataSizeLabel.Text;
            }
            set
            {
                dataSizeLabel.Text = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value indicating whether [in edit mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [in edit mode]; otherwise, <c>false</c>.
        /// </value>
        public bool EditMode
        {
            get
            {
                return _inEditMode;
            }
            set
            {
                _inEditMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        public ModbusDataType DataType
        {
            get
            {
                return _dataType;
            }
            set
            {
                _dataType = value;
            }
        }

        /// <summary>
        /// Gets or sets the modbus function.
        /// </summary>
        /// <value>
        /// The modbus function.
        /// </value>
        public ModbusFunctionType OldModbusFunction
        {
            get
            {
                return _oldFunction;
            }
            set
            {
                _oldFunction = value;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        ///   Reloads the specified connector.
        /// </summary>
        /// <param name="connector">The connector.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public void Reload(_3S.ElreVia.DeviceObject.IConnector connector)
        {
            Util.ControlConfig controlConfig = new Util.ControlConfig(toolTip);
            _3S.ElreVia.DeviceObject.IParameter6 dataStartAddressParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(DataStartAddressParamId, connector);
            _3S.ElreVia.DeviceObject.IParameter6 dataSizeParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(DataSizeParamId, connector);
            _3S.ElreVia.DeviceObject.IParameter6 iecVarParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(IecVarParamId, connector);
            int maxValue;
            _maxDataStartAddress = int.TryParse(dataStartAddressParameter.MaxValue, out maxValue) ? maxValue : 65536;
            controlConfig.SetNumericUpDown(dataStartAddressLabel, DataStartAddress, dataStartAddressParameter);
            controlConfig.SetNumericUpDown(dataSizeLabel, DataSize, dataSizeParameter);
            controlConfig.SetLabel(iecVariableLabel, iecVarParameter);
            controlConfig.SetToolTipMessage(iecVariableText, iecVarParameter);
            decimal iecVarDefaultValue = ModbusHelper.ExtractAddressValue(ModbusHelper.IecToString(iecVarParameter));
            if (iecVarDefaultValue < iecVariableText.Maximum)
            {
                iecVariableText.Value = iecVarDefaultValue;
            }
            else
            {
                iecVariableText.Value = iecVariableText.Maximum;
            }
        }

        /// <summary>
        /// Saves the specified connector.
        /// </summary>
        /// <param name="connector">The connector.</param>
        public void Save(_3S.ElreVia.DeviceObject.IConnector connector)
        {
            _3S.ElreVia.DeviceObject.IParameter8 dataStartAddressParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(DataStartAddressParamId, connector);
            _3S.ElreVia.DeviceObject.IParameter6 dataSizeParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(DataSizeParamId, connector);
            _3S.ElreVia.DeviceObject.IParameter6 iecVarParameter = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(IecVarParamId, connector);
            dataStartAddressParameter.Value = DataStartAddress.Value.ToString(CultureInfo.InvariantCulture);
            dataSizeParameter.Value = DataSize.Value.ToString(CultureInfo.InvariantCulture);
            ModbusHelper.TryParseIecString(iecVarParameter, IecVariableValue, false);
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is necessary because is call on two places.")]
        protected void RaiseHasErrorChangeEvent()
        {
            if (HasErrorChange != null)
            {
                HasErrorChange(this, System.EventArgs.Empty);
            }
        }

        #endregion


        #region Event Handlers

        private void DataStartAddressNud_ValueChanged(object sender, EventArgs e)
        {
            if (DataStartAddress.Value + DataSize.Value - 1 > _maxDataStartAddress)
            {
                decimal value = _maxDataStartAddress - DataSize.Value + 1;
                DataStartAddress.Value = value;
            }

            UpdateDataSizeUsedRange();
        }

        private void DataSizeNud_ValueChanged(object sender, EventArgs e)
        {
            UpdateDataSizeUsedRange();
            UpdateStartAddressExtraInfo();
        }

        private void StartAddressText_TextChanged(object sender, EventArgs e)
        {
            UpdateStartAddressExtraInfo();
        }

        #endregion


        #region Private Methods

        private void UpdateDataSizeUsedRange()
        {
            if (UpdateDataAddressRangeLabel != null)
            {
                FormatTextEventArgs eventArgs = new FormatTextEventArgs();
                UpdateDataAddressRangeLabel(this, eventArgs);
                dataUsedRangeLabel.Text = eventArgs.Text;
            }
        }

        private void UpdateStartAddressExtraInfo()
        {
            if (UpdateIecAddressExtraInfoLabel != null)
            {
                FormatTextEventArgs eventArgs = new FormatTextEventArgs();
                UpdateIecAddressExtraInfoLabel(this, eventArgs);
                iecVarExtraInfoLabel.Text = eventArgs.Text;
            }

            if (ValidateIecAddress != null)
            {
                ValidateEventArgs eventArgs = new ValidateEventArgs();
                ValidateIecAddress(this, eventArgs);
                if (!string.IsNullOrEmpty(eventArgs.ErrorMessage))
                {
                    SetError(IecVariableAddress, eventArgs.ErrorMessage);
                    return;
                }

                IecVariableRange range = new IecVariableRange(IecVariableValue, (int)DataSize.Value);
                if (!range.HasValidEnd)
                {
                    SetError(IecVariableAddress, Evsatro.Resources.Strings.EditMappingData_InvalidEndAddress);
                    return;
                }

                ClearError(IecVariableAddress);
            }
        }

        private void SetError(Control control, string errorMessage)
        {
            string controlError = errorProvider.GetError(control);
            if (string.IsNullOrEmpty(controlError))
            {
                _errorCount++;
                RaiseHasErrorChangeEvent();

                Padding padding = control.Margin;
                padding.Right = errorProvider.Icon.Width;
                control.Margin = padding;
            }

            if (controlError != errorMessage)
            {
                errorProvider.SetError(control, errorMessage);
            }
        }

        private void ClearError(Control control)
        {
            if (!string.IsNullOrEmpty(errorProvider.GetError(control)))
            {
                _errorCount--;
                RaiseHasErrorChangeEvent();
                errorProvider.SetError(control, null);

                Padding padding = control.Margin;
                padding.Right = control.Margin.Left;
                control.Margin = padding;
            }
        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditMappingData));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.dataStartAddressLabel = new System.Windows.Forms.Label();
            this.dataSizeLabel = new System.Windows.Forms.Label();
            this.dataStartAddressNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.dataSizeNud = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.dataUsedRangeLabel = new System.Windows.Forms.Label();
            this.iecVariableLabel = new System.Windows.Forms.Label();
            this.iecVarExtraInfoLabel = new System.Windows.Forms.Label();
            this.iecVariableText = new Evsatro.Forms.Controls.NumericUpDownExtended();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataStartAddressNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSizeNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iecVariableText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.dataStartAddressLabel, 0, 0);
            this.mainLayout.Controls.Add(this.dataSizeLabel, 1, 0);
            this.mainLayout.Controls.Add(this.dataStartAddressNud, 0, 1);
            this.mainLayout.Controls.Add(this.dataSizeNud, 1, 1);
            this.mainLayout.Controls.Add(this.dataUsedRangeLabel, 0, 2);
            this.mainLayout.Controls.Add(this.iecVariableLabel, 0, 4);
            this.mainLayout.Controls.Add(this.iecVarExtraInfoLabel, 0, 6);
            this.mainLayout.Controls.Add(this.iecVariableText, 0, 5);
            this.mainLayout.Name = "mainLayout";
            // 
            // dataStartAddressLabel
            // 
            resources.ApplyResources(this.dataStartAddressLabel, "dataStartAddressLabel");
            this.dataStartAddressLabel.Name = "dataStartAddressLabel";
            // 
            // dataSizeLabel
            // 
            resources.ApplyResources(this.dataSizeLabel, "dataSizeLabel");
            this.dataSizeLabel.Name = "dataSizeLabel";
            // 
            // dataStartAddressNud
            // 
            resources.ApplyResources(this.dataStartAddressNud, "dataStartAddressNud");
            this.dataStartAddressNud.Name = "dataStartAddressNud";
            this.dataStartAddressNud.ValueChanged += new System.EventHandler(this.DataStartAddressNud_ValueChanged);
            // 
            // dataSizeNud
            // 
            resources.ApplyResources(this.dataSizeNud, "dataSizeNud");
            this.dataSizeNud.Name = "dataSizeNud";
            this.dataSizeNud.ValueChanged += new System.EventHandler(this.DataSizeNud_ValueChanged);
            // 
            // dataUsedRangeLabel
            // 
            resources.ApplyResources(this.dataUsedRangeLabel, "dataUsedRangeLabel");
            this.mainLayout.SetColumnSpan(this.dataUsedRangeLabel, 2);
            this.dataUsedRangeLabel.Name = "dataUsedRangeLabel";
            // 
            // iecVariableLabel
            // 
            resources.ApplyResources(this.iecVariableLabel, "iecVariableLabel");
            this.mainLayout.SetColumnSpan(this.iecVariableLabel, 2);
            this.iecVariableLabel.Name = "iecVariableLabel";
            // 
            // iecVarExtraInfoLabel
            // 
            resources.ApplyResources(this.iecVarExtraInfoLabel, "iecVarExtraInfoLabel");
            this.mainLayout.SetColumnSpan(this.iecVarExtraInfoLabel, 2);
            this.iecVarExtraInfoLabel.Name = "iecVarExtraInfoLabel";
            // 
            // iecVariableText
            // 
            this.mainLayout.SetColumnSpan(this.iecVariableText, 2);
            resources.ApplyResources(this.iecVariableText, "iecVariableText");
            this.iecVariableText.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
            this.iecVariableText.Name = "iecVariableText";
            this.iecVariableText.TextChanged += new System.EventHandler(this.StartAddressText_TextChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // EditMappingData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "EditMappingData";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataStartAddressNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSizeNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iecVariableText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
