namespace Evsatro.Forms.Util.ParamLoader
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using _3S.ElreVia.DeviceObject;
    using static System.StringComparison;

    /// <summary>
    /// Offer the methods to configure a ComboBox with data.
    /// </summary>
    internal class ComboBoxControl : HandleControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxControl"/> class.
        /// </summary>
        /// <param name="control">The object to wrap.</param>
        public ComboBoxControl(ComboBox control)
            : base(control)
        {
            // The base receives the control too; this assignment sets the same reference again.
            Control = control;
            // Unsubscribed in Release, so each instance must be released to detach from the combo
            // box.
            ComboBox.SelectedValueChanged += OnValueChanged;
        }

        /// <summary>
        /// Gets the control cast as a <see cref="ComboBox"/>.
        /// </summary>
        private ComboBox ComboBox
        {
            get
            {
                return (ComboBox)Control;
            }
        }

        /// <summary>
        /// Gets combo box value string.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        /// <returns>A combo box value.</returns>
        public static string GetComboBoxValue(ComboBox comboBox)
        {
            // Only this class's nested item type is recognised; items of ControlConfig's
            // same-named class fall to the string cast and read as null.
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
        /// Releases managed resources.
        /// </summary>
        public override void Release()
        {
            base.Release();
            // Base release runs first, then the handler added in the constructor is removed.
            ComboBox.SelectedValueChanged -= OnValueChanged;
        }

        /// <summary>
        /// Method to load the managed resources.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1307:UseOrdinalStringComparison",
            Justification = "Rule not apply because this comparison returns the order of two strings.")]
        protected override void LoadValue()
        {
            IDataElement dataElement = DataElementProvider.GetDataElementToRead();

            // Cleared before loading, so repeated loads do not duplicate items.
            ComboBox.Items.Clear();

            if (dataElement.SubElements.Contains("Value"))
            {
                var el = dataElement.SubElements["Value"];
                if (el.IsEnumeration && el is IEnumerationDataElement elieded)
                {
                    int selectedDropDownItemIndex = elieded.GetValueEnumerationIndex();
                    foreach (var itemsValue in elieded.EnumerationValues)
                    {
                        ComboBox.Items.Add(new ComboBoxEnumItem(itemsValue.VisibleName, elieded.GetValueForEnumeration(itemsValue)));
                    }

                    if (selectedDropDownItemIndex != -1)
                    {
                        ComboBox.SelectedIndex = selectedDropDownItemIndex;
                    }
                }
            }

            if (dataElement.IsEnumeration)
            {
                int selectedIndex = -1;
                var enumDriveStart = dataElement as IEnumerationDataElement;

                var enumValues = new Dictionary<IEnumerationValue, string>();
                foreach (var enumDriveStartEnum in enumDriveStart.EnumerationValues)
                {
                    enumValues.Add(enumDriveStartEnum, enumDriveStart.GetValueForEnumeration(enumDriveStartEnum));
                }

                var theKeys = new List<IEnumerationValue>(enumValues.Keys);
                // Always sorted by visible name, unlike ControlConfig where sorting is optional.
                theKeys.Sort((a, b) => a.VisibleName.CompareTo(b.VisibleName));

                foreach (var theKey in theKeys)
                {
                    var enumObjectElement = enumDriveStart.GetValueForEnumeration(theKey);
                    ComboBox.Items.Add(new ComboBoxEnumItem(theKey.VisibleName, enumObjectElement));

                    // Ordinal match selects the item whose raw value equals the stored value; the
                    // last match wins.
                    if (dataElement.Value.Equals(enumObjectElement, Ordinal))
                    {
                        selectedIndex = ComboBox.Items.Count - 1;
                    }
                }

                if (selectedIndex != -1)
                {
                    ComboBox.SelectedIndex = selectedIndex;
                }
            }
        }

        /// <summary>
        /// Gets the value of the managed control.
        /// </summary>
        /// <returns>A string with the value of the control.</returns>
        protected override string GetValue()
        {
            return GetComboBoxValue(ComboBox);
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
    }
}
