namespace Evsatro.Forms.Util.ParamLoader
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Forms;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Forms.Util.ParamLoader.Interfaces;

    /// <summary>
    /// Fluent configuration for one parameter. Param picks the parameter id and optional
    /// sub-element, ParamLabel adds an optional label, and NumericUpDown or ComboBox sets the
    /// control, after which ValueChanged may add a handler. The object also serves as the control's
    /// data element provider, resolving elements through the connector provider passed to Reload.
    /// Reload must run before any save, since element lookups use the provider stored there, and
    /// Release expects a control to have been configured.
    /// </summary>
    internal class ParameterArgs : IParameterConfig, ILabelControlConfig, ILabelConfig, IControlConfig, INumericUpDownConfig, IComboBoxConfig, IDataElementProvider, IValueChangedConfig
    {
        private bool _isAutoUpdateParameters;
        private IConnectorProvider _connectorProvider;
        private bool _isLoading;
        private Parameter _parameter;
        private Label _label;
        private HandleControl _control;

        public ParameterArgs(bool isAutoUpdateParameters)
        {
            // Captured at creation, so later changes to the loader's flag do not affect this
            // parameter.
            this._isAutoUpdateParameters = isAutoUpdateParameters;
        }

        public bool IsAutoUpdateParameters
        {
            get { return this._isAutoUpdateParameters; }
        }

        public void Release()
        {
            this._control.Release();
        }

        public void Reload(IConnectorProvider connectorProvider, bool isForceToVisible)
        {
            try
            {
                // While true, SaveParameter reports success without saving, so changes raised by
                // loading are not written back.
                this._isLoading = true;
                this._connectorProvider = connectorProvider;

                var dataElementToRead = this.GetDataElement(false);
                // If the connector or parameter is missing, the label and control are left as they
                // were.
                if (dataElementToRead != null)
                {
                    this.SetLabel(this, isForceToVisible);
                    this._control.LoadValue(this, isForceToVisible);
                }
            }
            finally
            {
                this._isLoading = false;
            }
        }

        public void SaveConnector()
        {
        }

        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1615:ElementReturnValueMustBeDocumented",
            Justification = "TODO: Fix and remove this when possible.")]
        public bool SaveParameter()
        {
            if (this._isLoading)
            {
                // Evita que seja realizada uma alteração em um elemento.
                return true;
            }

            return this._control.SaveValue();
        }

        /// <summary>
        /// Each call replaces the previously chosen parameter. Both overloads return this object
        /// narrowed to the next configuration step.
        /// </summary>
        public ILabelControlConfig Param(long paramId, string subElementName)
        {
            this._parameter = new Parameter();
            this._parameter.Id = paramId;
            this._parameter.SubElementName = subElementName;

            return this;
        }

        public ILabelControlConfig Param(long paramId)
        {
            this._parameter = new Parameter();
            this._parameter.Id = paramId;
            this._parameter.SubElementName = null;

            return this;
        }

        public IControlConfig ParamLabel(Label label)
        {
            this._label = label;

            return this;
        }

        public void NumericUpDown(NumericUpDown numericUpDown)
        {
            this._control = new NumericUpDownControl(numericUpDown);
        }

        public IValueChangedConfig ComboBox(ComboBox comboBox)
        {
            this._control = new ComboBoxControl(comboBox);

            return this;
        }

        public void ValueChanged(EventHandler valueChangedHandler)
        {
            this._control.ValueChanged += valueChangedHandler;
        }

        public void SetLabel(IDataElementProvider dataElementProvider, bool isForceToVisible)
        {
            if (this._label == null)
            {
                return;
            }

            if (isForceToVisible)
            {
                this._label.Visible = true;
            }

            var dataElementToRead = dataElementProvider.GetDataElementToRead();
            // Appends the unit in parentheses when one is present, as in "Speed (rpm)"; otherwise
            // only the visible name is shown.
            this._label.Text = !string.IsNullOrEmpty(dataElementToRead.Unit) ? string.Format(CultureInfo.InvariantCulture, "{0} ({1})", dataElementToRead.VisibleName, dataElementToRead.Unit) : dataElementToRead.VisibleName;
        }

        public IDataElement GetDataElementToRead()
        {
            return this.GetDataElement(false);
        }

        public IDataElement GetDataElementToModify()
        {
            return this.GetDataElement(true);
        }

        private IDataElement GetDataElement(bool isToModify)
        {
            // A null connector gives null and a null parameter is returned as is. With a
            // sub-element name, the element is looked up by that name.
            var connector = this._connectorProvider.GetConnector(isToModify);
            if (connector != null)
            {
                var param = connector.HostParameterSet.GetParameter(this._parameter.Id);
                if (param != null && this._parameter.SubElementName != null)
                {
                    return param.SubElements[this._parameter.SubElementName];
                }

                return param;
            }

            return null;
        }
    }
}
