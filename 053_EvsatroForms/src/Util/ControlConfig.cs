namespace Evsatro.Forms.Util
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using _3S.ElreVia.DeviceObject;
    using static Evsatro.Forms.AP;
    using Evsatro.Devices;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Forms.Controls;
    using static System.StringComparison;

    /// <summary>
    /// Generic control configuration.
    /// </summary>
    internal class ControlConfig
    {
        /// <summary>
        /// The secure margin constant.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1823:AvoidUnusedPrivateFields",
            Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        private const int SecureMarginValue = 9999;

        /// <summary>
        /// The tool tip.
        /// </summary>
        private ToolTip _tooltip;

        /// <summary>
        /// Flag to indicate whether the control needs to be forced to visible.
        /// </summary>
        private bool _isForceToVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlConfig" /> class.
        /// </summary>
        /// <param name="tooltip">The tooltip to be used by this configurator.</param>
        public ControlConfig(ToolTip tooltip) => _tooltip = tooltip;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlConfig" /> class.
        /// </summary>
        public ControlConfig()
            : this(null)
        {
        }

        /// <summary>
        /// Gets or sets the tool tip.
        /// </summary>
        public ToolTip ToolTip
        {
            get
            {
                return _tooltip;
            }

            set
            {
                _tooltip = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is forcing display.
        /// </summary>
        /// <value>True if it is forcing display, false if not.</value>
        public bool IsForceToVisible
        {
            get
            {
                return _isForceToVisible;
            }

            set
            {
                _isForceToVisible = value;
            }
        }

        /// <summary>
        /// Converts param string to decimal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="numberStyles">The number styles.</param>
        /// <returns>Decimal value for the provided string value.</returns>
        public static decimal ConvertParamStringToDecimal(string value, NumberStyles numberStyles)
        {
            decimal returnValue;
            // Invariant-culture parsing, so a value like "1.5" reads the same under any user
            // locale. Text that does not parse yields zero, not an exception, so callers cannot
            // tell "0" from a bad string.
            if (!decimal.TryParse(value, numberStyles, CultureInfo.InvariantCulture, out returnValue))
            {
                return decimal.Zero;
            }

            return returnValue;
        }

        /// <summary>
        /// Converts param string to int.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="numberStyles">The number styles.</param>
        /// <returns>Int value for the provided string value.</returns>
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        public static int ConvertParamStringToInt(string value, NumberStyles numberStyles)
        {
            // Unparseable text, including null, yields 0 rather than throwing. With
            // NumberStyles.Integer a value such as "1.5" also fails and becomes 0.
            if (!int.TryParse(value, numberStyles, CultureInfo.InvariantCulture, out int returnValue))
            {
                return 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the date time picker.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="dataElement">The data element.</param>
        public static void SetDateTimePicker(DateTimePicker date, IDataElement dataElement)
        {
            // Elements without sub-elements leave the picker untouched. Otherwise the picker shows
            // the current time unless all three date parts are non-zero.
            if (dataElement.HasSubElements)
            {
                DateTime dateTime = DateTime.Now;
                int day = 0, month = 0, year = 0;
                for (int index = 0; index < dataElement.SubElements.Count; index++)
                {
                    if (dataElement.SubElements[index].Identifier == "DST_YEAR")
                    {
                        // int.Parse throws on a non-numeric sub-element value; only the three
                        // identifiers DST_YEAR, DST_MONTH and DST_DAY are read and all others are
                        // ignored.
                        year = int.Parse(dataElement.SubElements[index].Value, CultureInfo.InvariantCulture);
                    }

                    if (dataElement.SubElements[index].Identifier == "DST_MONTH")
                    {
                        month = int.Parse(dataElement.SubElements[index].Value, CultureInfo.InvariantCulture);
                    }

                    if (dataElement.SubElements[index].Identifier == "DST_DAY")
                    {
                        day = int.Parse(dataElement.SubElements[index].Value, CultureInfo.InvariantCulture);
                    }
                }

                // Zero in any part means "no date set", so the picker falls back to now instead of
                // building an invalid date.
                if (year != 0 && month != 0 && day != 0)
                {
                    // The string is built month/day/year to match the invariant culture's M/d/yyyy
                    // order, e.g. 3/28/2021. An impossible combination such as 2/30 still throws
                    // here.
                    dateTime = DateTime.Parse($"{month.ToString(CultureInfo.InvariantCulture)}/{day.ToString(CultureInfo.InvariantCulture)}/{year.ToString(CultureInfo.InvariantCulture)}", CultureInfo.InvariantCulture);
                }

                date.Value = dateTime;
            }
        }

        /// <summary>
        /// Sets the date time picker to parameter value.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="dataElement">The data element.</param>
        public static void SetDateTimePickerToParamValue(DateTimePicker date, IDataElement dataElement)
        {
            // Writes back only sub-elements whose identifiers match; the time part of the picker
            // value is dropped.
            for (int index = 0; index < dataElement.SubElements.Count; index++)
            {
                if (dataElement.SubElements[index].Identifier == "DST_YEAR")
                {
                    dataElement.SubElements[index].Value = date.Value.Year.ToString(CultureInfo.InvariantCulture);
                }

                if (dataElement.SubElements[index].Identifier == "DST_MONTH")
                {
                    dataElement.SubElements[index].Value = date.Value.Month.ToString(CultureInfo.InvariantCulture);
                }

                if (dataElement.SubElements[index].Identifier == "DST_DAY")
                {
                    dataElement.SubElements[index].Value = date.Value.Day.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Configures a label.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="subElement">The sub element.</param>
        public void SetLabel(Label label, IDataElement subElement)
        {
            // Forcing visibility happens first, but a null element below still hides the label
            // afterwards.
            if (_isForceToVisible)
            {
                label.Visible = true;
            }

            if (subElement != null)
            {
                // A non-empty unit is appended in parentheses, e.g. "Speed (rpm)"; otherwise only
                // the visible name is shown.
                label.Text = !string.IsNullOrEmpty(subElement.Unit) ? string.Format(CultureInfo.InvariantCulture, "{0} ({1})", subElement.VisibleName, subElement.Unit) : subElement.VisibleName;
                SetToolTipMessage(label, subElement);
            }
            else
            {
                label.Visible = false;
            }
        }

        /// <summary>
        /// Configures an IP address control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="iptb">The ip text box.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element name.</param>
        public void SetIPAddress(Label label, iptb.IPTextBox iptb, IParameter parameter, string subElementName)
        {
            // The indexer is used directly, so the sub-element name must exist in the parameter.
            IDataElement dataElement = parameter.SubElements[subElementName];
            SetLabel(label, dataElement);
            SetIPAddress(iptb, parameter, dataElement);
        }

        /// <summary>
        /// Configures an IP address control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="iptb">The ip text box.</param>
        /// <param name="parameter">The parameter.</param>
        public void SetIPAddress(Label label, iptb.IPTextBox iptb, IParameter parameter)
        {
            SetLabel(label, parameter);
            SetIPAddress(iptb, parameter);
        }

        /// <summary>
        /// Configures an IP address control.
        /// </summary>
        /// <param name="iptb">The ip text box.</param>
        /// <param name="parameter">The parameter.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "TODO: Fix and remove this when possible.")]
        public void SetIPAddress(iptb.IPTextBox iptb, IParameter parameter)
        {
            if (_isForceToVisible)
            {
                iptb.Visible = true;
            }

            // Any failure converting the stored value to an address leaves the box empty instead
            // of propagating.
            try
            {
                iptb.Text = ParameterHelper.ToIPAddress(parameter.Value);
            }
            catch
            {
                iptb.Text = string.Empty;
            }
        }

        /// <summary>
        /// Configures an IP address control.
        /// </summary>
        /// <param name="iptb">The ip text box.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="dataElement">The data element.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            Justification = "TODO: Fix and remove this when possible.")]
        public void SetIPAddress(iptb.IPTextBox iptb, IParameter parameter, IDataElement dataElement)
        {
            if (_isForceToVisible)
            {
                iptb.Visible = true;
            }

            try
            {
                // Reads the address from the data element; the parameter argument is not used.
                iptb.Text = ParameterHelper.ToIPAddress(dataElement.Value);
            }
            catch
            {
                iptb.Text = string.Empty;
            }
        }

        /// <summary>
        /// Configures a combo box.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element name.</param>
        /// <param name="sortElements">True to sort the elements, false if not.</param>
        public void SetComboBox(Label label, ComboBox comboBox, IParameter parameter, string subElementName, bool sortElements = true)
        {
            var dataElement = parameter.SubElements[subElementName];
            SetLabel(label, dataElement);
            SetComboBox(comboBox, dataElement, sortElements);
        }

        /// <summary>
        /// Configures a combo box.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element name.</param>
        /// <param name="sortElements">True to sort the elements, false if not.</param>
        public void SetComboBox(ComboBox comboBox, IParameter parameter, string subElementName, bool sortElements = true)
        {
            var dataElement = parameter.SubElements[subElementName];
            SetComboBox(comboBox, dataElement, sortElements);
        }

        /// <summary>
        /// Configures a date time picker control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="date">The text box.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element name.</param>
        public void SetDateTimePicker(Label label, DateTimePicker date, IParameter parameter, string subElementName)
        {
            IDataElement dataElement = parameter.SubElements[subElementName];
            SetLabel(label, dataElement);
            SetDateTimePicker(date, dataElement);
        }

        /// <summary>
        /// Configures a combo box.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="dataElement">The data element.</param>
        /// <param name="sortElements">True to sort the elements in the combo box, false if not.</param>
        public void SetComboBox(Label label, ComboBox comboBox, IDataElement dataElement, bool sortElements = true)
        {
            SetLabel(label, dataElement);
            SetComboBox(comboBox, dataElement, sortElements);
        }

        /// <summary>
        /// Configures a combo box.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="dataElement">The data element.</param>
        /// <param name="sortElements">True to sort the elements in the combo box, false if not.</param>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1307:UseOrdinalStringComparison",
            Justification = "Rule not apply because this comparison returns the order of two strings.")]
        public void SetComboBox(ComboBox comboBox, IDataElement dataElement, bool sortElements = true)
        {
            if (_isForceToVisible)
            {
                comboBox.Visible = true;
            }

            // A missing element hides the combo box even when visibility is forced above.
            if (dataElement == null)
            {
                comboBox.Visible = false;
                return;
            }

            // Elements with a nested "Value" enumeration fill items in definition order and select
            // by the element's own enumeration index, not by matching text.
            if (dataElement.SubElements.Contains("Value"))
            {
                var el = dataElement.SubElements["Value"];
                if (el.IsEnumeration && el is IEnumerationDataElement elieded)
                {
                    int selectedDropDownItemIndex = elieded.GetValueEnumerationIndex();
                    foreach (var itemsValue in elieded.EnumerationValues)
                    {
                        comboBox.Items.Add(new ComboBoxEnumItem(itemsValue.VisibleName, elieded.GetValueForEnumeration(itemsValue)));
                    }

                    // -1 means the current value matched no enumeration entry, so no selection is
                    // made.
                    if (selectedDropDownItemIndex != -1)
                    {
                        comboBox.SelectedIndex = selectedDropDownItemIndex;
                    }
                }
            }

            // Items are appended without clearing, so calling this twice on the same box
            // duplicates entries; an element that is both paths adds both sets.
            if (dataElement.IsEnumeration)
            {
                int selectedIndex = -1;
                // The cast assumes IsEnumeration implies IEnumerationDataElement; otherwise the
                // loop below dereferences null.
                var enumDriveStart = dataElement as IEnumerationDataElement;

                var enumValues = new Dictionary<IEnumerationValue, string>();
                foreach (var enumDriveStartEnum in enumDriveStart.EnumerationValues)
                {
                    // Dictionary.Add throws if the same enumeration value appears twice.
                    enumValues.Add(enumDriveStartEnum, enumDriveStart.GetValueForEnumeration(enumDriveStartEnum));
                }

                var theKeys = new List<IEnumerationValue>(enumValues.Keys);
                if (sortElements)
                {
                    // Culture-sensitive ordering of the visible names for display; selection below
                    // is computed after sorting, so indexes stay consistent.
                    theKeys.Sort((a, b) => a.VisibleName.CompareTo(b.VisibleName));
                }

                foreach (var theKey in theKeys)
                {
                    var enumObjectElement = enumDriveStart.GetValueForEnumeration(theKey);
                    comboBox.Items.Add(new ComboBoxEnumItem(theKey.VisibleName, enumObjectElement));

                    // Ordinal match of the stored value against each item's raw value; the last
                    // matching item wins.
                    if (dataElement.Value.Equals(enumObjectElement, Ordinal))
                    {
                        selectedIndex = comboBox.Items.Count - 1;
                    }
                }

                if (selectedIndex != -1)
                {
                    comboBox.SelectedIndex = selectedIndex;
                }
            }

            SetToolTipMessage(comboBox, dataElement);
        }

        /// <summary>
        /// Configures a combo box.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="comboBox">The combo box.</param>
        /// <param name="dataElement">The data element.</param>
        /// <param name="isNumber">True if the enum is a number, false if not.</param>
        /// <param name="sortElements">True to sort the elements in the combo box, false if not.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            Justification = "TODO: Fix and remove this when possible.")]
        public void SetComboBox(Label label, ComboBox comboBox, IDataElement dataElement, bool isNumber, bool sortElements = true)
        {
            SetLabel(label, dataElement);

            if (_isForceToVisible)
            {
                comboBox.Visible = true;
            }

            // Numeric variant: every enumeration value must parse as an int or int.Parse throws,
            // even though isNumber itself is never read.
            if (dataElement.IsEnumeration)
            {
                int selectedIndex = -1;
                var enumDriveStart = dataElement as IEnumerationDataElement;

                var enumValues = new Dictionary<IEnumerationValue, int>();
                foreach (var enumDriveStartEnum in enumDriveStart.EnumerationValues)
                {
                    enumValues.Add(enumDriveStartEnum, int.Parse(enumDriveStart.GetValueForEnumeration(enumDriveStartEnum), CultureInfo.InvariantCulture));
                }

                var theKeys = new List<IEnumerationValue>(enumValues.Keys);
                if (sortElements)
                {
                    // Sorts numerically by visible name, so "10" follows "9"; visible names must
                    // also be integers.
                    theKeys.Sort((a, b) => int.Parse(a.VisibleName, CultureInfo.InvariantCulture).CompareTo(int.Parse(b.VisibleName, CultureInfo.InvariantCulture)));
                }

                foreach (var theKey in theKeys)
                {
                    var enumObjectElement = enumDriveStart.GetValueForEnumeration(theKey);
                    comboBox.Items.Add(new ComboBoxEnumItem(theKey.VisibleName, enumObjectElement));

                    if (dataElement.Value.Equals(enumObjectElement, Ordinal))
                    {
                        selectedIndex = comboBox.Items.Count - 1;
                    }
                }

                if (selectedIndex != -1)
                {
                    comboBox.SelectedIndex = selectedIndex;
                }
            }

            SetToolTipMessage(comboBox, dataElement);
        }

        /// <summary>
        /// Gets combo box value string.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        /// <returns>A combo box value.</returns>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1822:AvoidUncalledPrivateCode",
            Justification = "Suggestion invalid and it is safe to suppress warning.")]
        public string GetComboBoxValue(ComboBox comboBox)
        {
            // Items may be plain strings or enum items; enum items return their raw value, strings
            // return themselves, and no selection returns null.
            ComboBoxEnumItem cbi = comboBox.SelectedItem as ComboBoxEnumItem;
            if (cbi == null)
            {
                return comboBox.SelectedItem as string;
            }
            else
            {
                return cbi.Value;
            }
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="nud">The numeric up down control.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element name.</param>
        /// <param name="maximumOffset">The maximum offset.</param>
        public void SetNumericUpDown(Label label, NumericUpDown nud, IParameter parameter, string subElementName, decimal? maximumOffset = null)
        {
            IDataElement dataElement = parameter.SubElements[subElementName];
            SetLabel(label, dataElement);
            SetNumericUpDown(nud, dataElement, maximumOffset);
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="nud">The numeric up down control.</param>
        /// <param name="subElement">The paramerter sub element.</param>
        /// <param name="maximumOffset">The maximum offset.</param>
        public void SetNumericUpDown(NumericUpDown nud, IDataElement subElement, decimal? maximumOffset)
        {
            // No IEC address and channel type None, so the value comes from the element itself.
            SetNumericUpDown(nud, 0m, ChannelType.None, subElement, maximumOffset);
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="nud">The numeric up down control.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element.</param>
        /// <param name="maximumOffset">The maximum offset.</param>
        public void SetNumericUpDown(NumericUpDown nud, IParameter parameter, string subElementName, decimal? maximumOffset)
        {
            IDataElement dataElement = parameter.SubElements[subElementName];
            SetNumericUpDown(nud, dataElement, maximumOffset);
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="nud">The numeric up down control.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="maximumOffset">The maximum offset.</param>
        public void SetNumericUpDown(Label label, NumericUpDown nud, IParameter parameter, decimal? maximumOffset)
        {
            SetLabel(label, parameter);
            SetNumericUpDown(nud, parameter, maximumOffset);
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="nud">The numeric up down control.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="maximumOffset">The maximum offset.</param>
        public void SetNumericUpDown(NumericUpDown nud, IParameter parameter, decimal? maximumOffset)
        {
            // The IEC address taken from the I/O mapping becomes the shown value when the
            // parameter has a channel type.
            decimal iecAddress = ModbusHelper.IecAddressFromIOMapping(parameter);
            SetNumericUpDown(nud, iecAddress, parameter.ChannelType, parameter, maximumOffset);
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="nud">The numeric up down.</param>
        /// <param name="iecAddress">The IEC address.</param>
        /// <param name="channelType">Output or input channel.</param>
        /// <param name="dataElement">The data element.</param>
        /// <param name="maximumOffset">The maximum offset.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1806:DoNotIgnoreMethodResults",
            Justification = "Can be safely ignored")]
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1121:UseBuiltInTypeAlias",
            Justification = "TODO: Fix and remove this when possible.")]
        public void SetNumericUpDown(NumericUpDown nud, decimal iecAddress, ChannelType channelType, IDataElement dataElement, decimal? maximumOffset)
        {
            if (_isForceToVisible)
            {
                nud.Visible = true;
            }

            // Only REAL is treated as floating point; every other base type parses as an integer.
            bool usesRealNumber = dataElement.BaseType == "REAL";
            var numberStyles = usesRealNumber ? NumberStyles.Float : NumberStyles.Integer;

            if (dataElement.IsRangeType)
            {
                // The default value, when present, drives the decimal places and the initial value
                // in preference to the current value.
                var valueToUse = !string.IsNullOrEmpty(dataElement.DefaultValue) ?
                                                 dataElement.DefaultValue
                                                     : dataElement.Value;
                int indexPoint = valueToUse.IndexOf(".", OrdinalIgnoreCase);
                // Decimal places equal the digits after the first point, e.g. "12.345" gives 3,
                // "12" gives 0.
                int decPlaces = indexPoint > -1 ? valueToUse.Length - indexPoint - 1 : 0;

                decimal dMin = ConvertParamStringToDecimal(dataElement.MinValue, numberStyles);
                decimal dMax = ConvertParamStringToDecimal(dataElement.MaxValue, numberStyles);

                nud.DecimalPlaces = decPlaces;
                // Minimum is set before Maximum; a min greater than the max is not guarded here.
                nud.Minimum = dMin;
                nud.Maximum = dMax;

                // The initial value is clamped into [min, max] because NumericUpDown throws when
                // Value is outside its range.
                if (decimal.Parse(valueToUse, CultureInfo.InvariantCulture) > dMax)
                {
                    nud.Value = dMax;
                }
                else if (decimal.Parse(valueToUse, CultureInfo.InvariantCulture) < dMin)
                {
                    nud.Value = dMin;
                }
                else
                {
                    nud.Value = decimal.Parse(valueToUse, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                nud.DecimalPlaces = 0;
                nud.Minimum = 0M;

                // Non-range types get a fixed ceiling by base type: DWORD is limited to
                // int.MaxValue, BYTE to 255, anything else to 32767.
                switch (dataElement.BaseType)
                {
                    case "DWORD":
                        nud.Maximum = int.MaxValue;
                        break;
                    case "BYTE":
                        nud.Maximum = byte.MaxValue;
                        break;
                    default:
                        nud.Maximum = short.MaxValue;
                        break;
                }
            }

            // The offset lowers the maximum by offset-1, e.g. max 100 with offset 5 gives 96; null
            // or 1 leaves it unchanged.
            var adjusteredMaximum = nud.Maximum - (maximumOffset.HasValue ? maximumOffset.Value - 1 : 0);
            // Keeps Maximum at least Minimum so the control's range stays valid when the offset is
            // large.
            nud.Maximum = Math.Max(adjusteredMaximum, nud.Minimum);

            if (nud is NumericUpDownExtended nudex)
            {
                // The instance is kept alive only through its Disposed subscription on the
                // control.
                var userEdit = new NudUserEdit(dataElement.VisibleName, nudex);
            }

            if (!usesRealNumber)
            {
                // Integer types get a handler that truncates fractional input; it is added on
                // every call, so repeated configuration stacks handlers.
                nud.ValueChanged += new EventHandler(Nud_ValueChanged);
            }

            if (channelType == ChannelType.None)
            {
                // The current value is capped at Maximum and raised to Minimum, so it always
                // stays within the control's range.
                if (ConvertParamStringToDecimal(dataElement.Value, numberStyles) < nud.Maximum)
                {
                    nud.Value = Math.Max(ConvertParamStringToDecimal(dataElement.Value, numberStyles), nud.Minimum);
                }
                else
                {
                    nud.Value = nud.Maximum;
                }
            }
            else
            {
                // Addresses at or past Maximum-1 are capped one below Maximum for integer types;
                // REAL types use the address as is.
                if ((int)iecAddress >= nud.Maximum - 1)
                {
                    nud.Value = usesRealNumber ? iecAddress : (nud.Maximum - 1);
                }
                else
                {
                    nud.Value = usesRealNumber ? iecAddress : (int)iecAddress;
                }
            }

            SetToolTipMessage(nud, dataElement);
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="nud">The numeric up down.</param>
        /// <param name="parameter">The parameter.</param>
        public void SetNumericUpDown(Label label, NumericUpDown nud, IParameter parameter)
        {
            SetNumericUpDown(label, nud, parameter, null);
        }

        /// <summary>
        /// Configures a numeric up down control.
        /// </summary>
        /// <param name="nud">The numeric up down.</param>
        /// <param name="parameter">The parameter.</param>
        public void SetNumericUpDown(NumericUpDown nud, IParameter parameter)
        {
            SetNumericUpDown(nud, parameter, null);
        }

        /// <summary>
        /// Configures a time zone text box control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="tz">The time zone text box.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element name.</param>
        public void SetTextBoxTimeZone(Label label, tztb.TZTextBox tz, IParameter parameter, string subElementName)
        {
            IDataElement dataElement = parameter.SubElements[subElementName];
            SetLabel(label, dataElement);
            SetTextBoxTimeZone(tz, dataElement);
        }

        /// <summary>
        /// Configures a time zone text box control.
        /// </summary>
        /// <param name="tz">The time zone text box.</param>
        /// <param name="subElement">The paramerter sub element.</param>
        public void SetTextBoxTimeZone(tztb.TZTextBox tz, IDataElement subElement)
        {
            SetTextBoxTimeZone(tz, ChannelType.None, subElement);
        }

        /// <summary>
        /// Configures a time zone text box control.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="tz">The time zone text box.</param>
        /// <param name="dataElement">The data element.</param>
        public void SetTextBoxTimeZone(Label label, tztb.TZTextBox tz, IDataElement dataElement)
        {
            SetLabel(label, dataElement);
            SetTextBoxTimeZone(tz, dataElement);
        }

        /// <summary>
        /// Configures a time zone text box control.
        /// </summary>
        /// <param name="tz">The time zone text box.</param>
        /// <param name="channelType">Output or input channel.</param>
        /// <param name="dataElement">The data element.</param>
        public void SetTextBoxTimeZone(tztb.TZTextBox tz, ChannelType channelType, IDataElement dataElement)
        {
            if (_isForceToVisible)
            {
                tz.Visible = true;
            }

            if (channelType == ChannelType.None)
            {
                // A stored "h.m" value becomes "hh:mm", e.g. "5.3" shows "05:03"; values without
                // exactly one point leave the text unchanged.
                var splittedValue = dataElement.Value.Split('.');
                if (splittedValue.Length == 2)
                {
                    tz.Text = splittedValue[0].PadLeft(2, '0') + ":" + splittedValue[1].PadLeft(2, '0');
                }
            }

            SetToolTipMessage(tz, dataElement);
        }

        /// <summary>
        /// Checks the tooltip description of the data element.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="dataElement">The data element.</param>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            Justification = "TODO: Fix and remove this when possible.")]
        public void SetToolTipMessage(Control control, IDataElement dataElement)
        {
            if (_tooltip != null)
            {
                // The result is discarded, so no tooltip is ever set and the control argument is
                // unused.
                string.IsNullOrEmpty(dataElement.Description);
            }
        }

        /// <summary>
        /// Configures a set of radio buttons.
        /// </summary>
        /// <param name="buttons">The radio buttons.</param>
        /// <param name="parameter">The parameter.</param>
        public void SetRadioButtons(RadioButton[] buttons, IParameter parameter)
        {
            // Buttons and enumeration values are paired by position; extras on either side are
            // ignored.
            var values = ((IEnumerationDataElement)parameter).EnumerationValues;
            for (int i = 0; i < buttons.Length && i < values.Length; i++)
            {
                var rb = buttons[i];
                var ev = values[i];

                rb.Text = ev.VisibleName;
                // Requires a tooltip; with the parameterless constructor this throws
                // NullReferenceException.
                _tooltip.SetToolTip(rb, ev.Description);

                // Each button's Tag must hold the raw value it stands for; buttons without a
                // string Tag never check.
                if (parameter.Value.Equals(rb.Tag as string, Ordinal))
                {
                    rb.Checked = true;
                }
            }
        }

        /// <summary>
        /// Sets the check box.
        /// </summary>
        /// <param name="checkBox">The check box.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="subElementName">The parameter sub element name.</param>
        public void SetCheckBox(CheckBox checkBox, IParameter parameter, string subElementName)
        {
            IDataElement dataElement = parameter.SubElements[subElementName];
            SetCheckBox(checkBox, dataElement);
        }

        /// <summary>
        /// Sets the check box.
        /// </summary>
        /// <param name="checkBox">The check box.</param>
        /// <param name="dataElement">The data element.</param>
        public void SetCheckBox(CheckBox checkBox, IDataElement dataElement)
        {
            // A null element or null value hides the check box.
            var param = dataElement != null ? dataElement.Value : null;
            if (param != null)
            {
                int iVal = 0;
                // Numeric text checks on any non-zero number; other text must be "true" or "false"
                // (any case) or bool.Parse throws.
                if (int.TryParse(param, out iVal))
                {
                    checkBox.Checked = iVal != 0;
                }
                else
                {
                    checkBox.Checked = bool.Parse(param);
                }

                checkBox.Text = dataElement.VisibleName;
                SetToolTipMessage(checkBox, dataElement);
            }
            else
            {
                checkBox.Visible = false;
            }
        }

        /// <summary>
        /// Occurs when the numeric up down control value is changed.
        /// </summary>
        /// <param name="sender">Object sender.</param>
        /// <param name="e">Event arguments.</param>
        private void Nud_ValueChanged(object sender, EventArgs e)
        {
            var nud = sender as NumericUpDown;
            // Values with a fraction are truncated toward zero and the user is told; the
            // reassignment raises this event again, but the integer value then passes.
            if (nud.Value != (int)nud.Value)
            {
                nud.Value = (int)nud.Value;
                MessageService.Error(Evsatro.Resources.Strings.ControlConfig_InvalidNumber);
            }
        }

        /// <summary>
        /// Offers combo of item formatting.
        /// </summary>
        internal class ComboBoxEnumItem
        {
            /// <summary>
            /// The text.
            /// </summary>
            private string _text;

            /// <summary>
            /// The value.
            /// </summary>
            private string _value;

            /// <summary>
            /// Initializes a new instance of the <see cref="ComboBoxEnumItem" /> class.
            /// </summary>
            /// <param name="text">The text.</param>
            /// <param name="value">The value.</param>
            public ComboBoxEnumItem(string text, string value)
            {
                _text = text;
                _value = value;
            }

            /// <summary>
            /// Gets the value that the item represents that can be serialized with the device.
            /// </summary>
            public string Value
            {
                get
                {
                    return _value;
                }
            }

            /// <summary>
            /// Gets textual representation of this instance.
            /// </summary>
            /// <returns>
            /// Textual representation of this instance.
            /// </returns>
            public override string ToString()
            {
                return _text;
            }
        }

        /// <summary>
        /// Represents a User Edit control bond to an IsUserEdit parameter.
        /// </summary>
        internal class NudUserEdit
        {
            /// <summary>
            /// Value that has the Control with the UserEdit functionality.
            /// </summary>
            private NumericUpDownExtended _nud;

            /// <summary>
            /// Value that identifies the visible name that is shown in the validation message.
            /// </summary>
            private string _visibleName;

            /// <summary>
            /// Initializes a new instance of the <see cref="NudUserEdit" /> class.
            /// </summary>
            /// <param name="visibleName">The user edit visible name to be shown in the validation message.</param>
            /// <param name="nud">The control to be added.</param>
            /// <exception cref="ArgumentNullException">If control is null.</exception>
            /// <exception cref="ArgumentException">If visibleName is empty.</exception>
            public NudUserEdit(string visibleName, NumericUpDownExtended nud)
            {
                if (nud == null)
                {
                    throw new ArgumentNullException(nameof(nud));
                }

                if (string.IsNullOrEmpty(visibleName))
                {
                    throw new ArgumentException("The parameter cannot be null or empty.", nameof(visibleName));
                }

                _nud = nud;
                _visibleName = visibleName;
                // The subscription keeps this object reachable for the control's lifetime and is
                // removed on dispose.
                _nud.Disposed += OnDispose;
            }

            /// <summary>
            /// Method that is called when the control is about to be released.
            /// </summary>
            /// <param name="sender">The object that produced the event.</param>
            /// <param name="e">The event arguments.</param>
            private void OnDispose(object sender, EventArgs e)
            {
                _nud.Disposed -= OnDispose;
                _nud = null;
                _visibleName = null;
            }
        }
    }
}
