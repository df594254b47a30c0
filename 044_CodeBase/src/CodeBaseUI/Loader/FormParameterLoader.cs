using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;

namespace CodeBaseUI.Loader
{
    /// <summary>
    /// Ties the controls of a page or dialog to the properties of the device binding of the edited
    /// object: each control shows its property (its label the parameter's name, a numeric control
    /// the parameter's range, a combo box its values), a change goes into the binding and is checked
    /// by the property's verifiers, and <see cref="Save"/> writes the changed values into the device.
    /// </summary>
    public class FormParameterLoader
    {
        private readonly List<Entry> _entries = new List<Entry>();

        private readonly DeviceAdapter _adapter;

        private readonly ErrorProvider _errorProvider;

        private readonly int? _group;

        private readonly bool _readOnly;

        private bool _isLoading;

        private bool _isChanged;

        /// <param name="deviceAdapter">The binding types of the devices the loader edits (an adapter
        /// the device adapter factory made).</param>
        /// <param name="editor">The editor of the device object.</param>
        /// <param name="errorProvider">Shows a verifier's message at its control, or null.</param>
        /// <param name="group">The parameter group (<see cref="ParameterBindAttribute.Group"/>) the
        /// loader writes besides its controls' properties; null: its controls' properties only.</param>
        /// <param name="advanced">True for an advanced-settings dialog; its loader works as a page's
        /// does (it reads the device at once, and writes its group on Save).</param>
        /// <param name="readOnly">True to show the values without letting them change.</param>
        public FormParameterLoader(global::DeviceBinding.IDeviceAdapter deviceAdapter, IEditor editor, ErrorProvider errorProvider, int? group = null, bool advanced = false, bool readOnly = false)
        {
            _adapter = (DeviceAdapter)deviceAdapter;
            Editor = editor;
            _errorProvider = errorProvider;
            _group = group;
            _readOnly = readOnly;
            DeviceBinding = LoadBinding();
        }

        public IEditor Editor { get; }

        /// <summary>The binding of the edited object, as last loaded and changed by the controls.</summary>
        public IDeviceBinding DeviceBinding { get; private set; }

        public Type DeviceBindingType
        {
            get { return DeviceBinding?.GetType(); }
        }

        /// <summary>
        /// Shows the property in the control and its parameter's name in the label (may be null). A
        /// page serves several binding types: where the binding has no such property, the control and
        /// its label are hidden.
        /// </summary>
        public void LoadControl(string propertyName, Control control, Label label)
        {
            LoadControl(propertyName, control, label, null);
        }

        public void LoadControl(string propertyName, Control control)
        {
            LoadControl(propertyName, control, null, null);
        }

        /// <summary>
        /// As above; a change of the property also checks the properties named in
        /// <paramref name="dependentProperties"/> again (their values are checked against it).
        /// </summary>
        public void LoadControl(string propertyName, Control control, Label label, string[] dependentProperties)
        {
            PropertyInfo property = DeviceBindingType?.GetProperty(propertyName);
            if (property == null)
            {
                control.Visible = false;
                if (label != null)
                {
                    label.Visible = false;
                }

                return;
            }

            PropertyDescription description = _adapter.GetPropertyDescription(DeviceBindingType, propertyName);
            var entry = new Entry { Property = property, Control = control, Label = label, Dependents = dependentProperties ?? new string[0] };
            _entries.Add(entry);
            if (label != null && !string.IsNullOrEmpty(description?.VisibleName))
            {
                label.Text = description.VisibleName;
            }

            if (control is NumericUpDown numeric && description != null)
            {
                numeric.Minimum = ToDecimal(description.MinValue, numeric.Minimum);
                numeric.Maximum = ToDecimal(description.MaxValue, numeric.Maximum);
            }
            else if (control is ComboBox combo)
            {
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                // a parameter's enumeration shows its own values (the pages read them back as such)
                bool enumeration = description != null && description.IsEnumerationType;
                combo.DisplayMember = enumeration ? nameof(_3S.ElreVia.DeviceObject.IEnumerationValue.VisibleName) : nameof(Item.Text);
                combo.ValueMember = enumeration ? nameof(_3S.ElreVia.DeviceObject.IEnumerationValue.Value) : nameof(Item.Value);
                // a parameter the binding lets be missing (IgnoreWhenNonExistent) that the device lacks has no values
                bool missing = description == null && property.GetCustomAttributes(typeof(ParameterBindAttribute), true).Cast<ParameterBindAttribute>().Any(bind => bind.IgnoreWhenNonExistent);
                combo.DataSource = enumeration ? (object)description.EnumerationValues : missing ? null : Items(property.PropertyType);
            }

            if (_readOnly)
            {
                control.Enabled = false;
            }

            Show(entry);
            EventHandler changed = (sender, e) => OnControlChanged(entry);
            switch (control)
            {
                case NumericUpDown numericControl:
                    numericControl.ValueChanged += changed;
                    break;
                case ComboBox comboControl:
                    comboControl.SelectedIndexChanged += changed;
                    break;
                case CheckBox checkControl:
                    checkControl.CheckedChanged += changed;
                    break;
                default:
                    control.TextChanged += changed;
                    break;
            }
        }

        /// <summary>Reads the binding from the device again and shows its values; pending changes are dropped.</summary>
        public void Reload()
        {
            DeviceBinding = LoadBinding();
            IsReloading = true;
            try
            {
                foreach (Entry entry in _entries)
                {
                    Show(entry);
                    _errorProvider?.SetError(entry.Control, string.Empty);
                    ControlReloaded?.Invoke(this, new PropertyEventArgs(entry.Property.Name));
                }
            }
            finally
            {
                IsReloading = false;
            }

            _isChanged = false;
            Reloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the values changed through the controls (with force, also when none changed) into
        /// the device, leaving its other parameters as they are in it now.
        /// </summary>
        /// <param name="commit">True to have the editor save the object as well.</param>
        /// <param name="force">True when the binding was changed besides the controls.</param>
        public void Save(bool commit, bool force)
        {
            if (DeviceBinding == null || (!_isChanged && !force))
            {
                return;
            }

            IDeviceBinding target = LoadBinding();
            foreach (PropertyInfo property in SavedProperties())
            {
                property.SetValue(target, property.GetValue(DeviceBinding));
            }

            _adapter.SaveDevice(target);
            if (commit)
            {
                Editor.Save(true);
            }

            _isChanged = false;
        }

        /// <summary>True when a control of the loader shows the parameter at the position.</summary>
        public bool CanSelect(long position)
        {
            return Find(position) != null;
        }

        public void Select(long position)
        {
            Find(position)?.Control.Focus();
        }

        private static decimal ToDecimal(string text, decimal fallback)
        {
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value : fallback;
        }

        /// <summary>The values of a combo box that shows no parameter's enumeration: the property's enum.</summary>
        private static List<Item> Items(Type type)
        {
            return Enum.GetValues(type).Cast<object>().Select(value => new Item { Text = value.ToString(), Value = Convert.ToInt32(value, CultureInfo.InvariantCulture) }).ToList();
        }

        private IDeviceBinding LoadBinding()
        {
            return _adapter.LoadDevices(Editor.GetObjectToRead()).FirstOrDefault();
        }

        private Entry Find(long position)
        {
            return _entries.FirstOrDefault(entry => entry.Property.GetCustomAttributes(typeof(PositionIdAttribute), true)
                                                                  .Cast<PositionIdAttribute>()
                                                                  .Any(positionId => positionId.ParameterId == position));
        }

        private IEnumerable<PropertyInfo> SavedProperties()
        {
            IEnumerable<PropertyInfo> properties = _entries.Select(entry => entry.Property);
            if (_group.HasValue)
            {
                properties = properties.Concat(DeviceBindingType.GetProperties().Where(property => property.CanWrite
                    && property.GetSetMethod() != null
                    && (property.PropertyType.IsValueType || property.PropertyType == typeof(string))
                    && property.GetCustomAttributes(typeof(ParameterBindAttribute), true).Cast<ParameterBindAttribute>().Any(bind => bind.Group == _group.Value)));
            }

            return properties.Distinct();
        }

        private void Show(Entry entry)
        {
            _isLoading = true;
            try
            {
                object value = DeviceBinding == null ? null : entry.Property.GetValue(DeviceBinding);
                switch (entry.Control)
                {
                    case NumericUpDown numeric:
                        numeric.Value = Math.Min(numeric.Maximum, Math.Max(numeric.Minimum, Convert.ToDecimal(value ?? 0, CultureInfo.InvariantCulture)));
                        break;
                    case ComboBox combo:
                        combo.SelectedIndex = IndexOf(combo, Convert.ToInt32(value ?? 0, CultureInfo.InvariantCulture));
                        break;
                    case CheckBox check:
                        check.Checked = Convert.ToBoolean(value ?? false, CultureInfo.InvariantCulture);
                        break;
                    default:
                        entry.Control.Text = Convert.ToString(value, CultureInfo.InvariantCulture);
                        break;
                }
            }
            finally
            {
                _isLoading = false;
            }
        }

        private void OnControlChanged(Entry entry)
        {
            if (_isLoading || DeviceBinding == null || IsSuspendValueChangedEvents)
            {
                return;
            }

            Type type = entry.Property.PropertyType;
            object value;
            switch (entry.Control)
            {
                case NumericUpDown numeric:
                    value = Convert.ChangeType(numeric.Value, type, CultureInfo.InvariantCulture);
                    break;
                case ComboBox combo:
                    if (combo.SelectedValue == null)
                    {
                        return;
                    }

                    value = type.IsEnum ? Enum.ToObject(type, Convert.ToInt32(combo.SelectedValue, CultureInfo.InvariantCulture)) : Convert.ChangeType(combo.SelectedValue, type, CultureInfo.InvariantCulture);
                    break;
                case CheckBox check:
                    value = check.Checked;
                    break;
                default:
                    try
                    {
                        value = Convert.ChangeType(entry.Control.Text, type, CultureInfo.InvariantCulture);
                    }
                    catch (FormatException e)
                    {
                        _errorProvider?.SetError(entry.Control, e.Message);
                        return;
                    }

                    break;
            }

            entry.Property.SetValue(DeviceBinding, value);
            _isChanged = true;
            if (_validationSuspended == 0)
            {
                foreach (Entry checkedEntry in new[] { entry }.Concat(_entries.Where(other => entry.Dependents.Contains(other.Property.Name))).Where(checkedEntry => !_unvalidatedControls.Contains(checkedEntry.Control)))
                {
                    IDeviceVerifier verifier = _adapter.Verifier(DeviceBinding, checkedEntry.Property.Name);
                    _errorProvider?.SetError(checkedEntry.Control, verifier?.FullMessage ?? string.Empty);
                }
            }

            PropertyValueChanged?.Invoke(this, new PropertyEventArgs(entry.Property.Name));
        }

        private sealed class Entry
        {
            public PropertyInfo Property { get; set; }

            public Control Control { get; set; }

            public Label Label { get; set; }

            public string[] Dependents { get; set; }
        }

        private sealed class Item
        {
            public string Text { get; set; }

            public int Value { get; set; }
        }
        private int _validationSuspended;

        /// <summary>Raised after <see cref="Reload"/> showed the values read again.</summary>
        public event EventHandler Reloaded;

        /// <summary>Raised for each control that <see cref="Reload"/> showed again.</summary>
        public event EventHandler<PropertyEventArgs> ControlReloaded;

        /// <summary>Raised after a control's change went into the binding.</summary>
        public event EventHandler<PropertyEventArgs> PropertyValueChanged;

        /// <summary>The adapter the loader reads and writes the binding with.</summary>
        public global::DeviceBinding.IDeviceAdapter Adapter => _adapter;

        /// <summary>Shows or hides the property's control and its label.</summary>
        public void SetVisible(string propertyName, bool visible)
        {
            foreach (Entry entry in _entries.Where(entry => entry.Property.Name == propertyName))
            {
                entry.Control.Visible = visible;
                if (entry.Label != null)
                {
                    entry.Label.Visible = visible;
                }
            }
        }

        public void SetLabelText(string propertyName, string text)
        {
            foreach (Entry entry in _entries.Where(entry => entry.Property.Name == propertyName && entry.Label != null))
            {
                entry.Label.Text = text;
            }
        }

        /// <summary>Holds off the checks of changed values until <see cref="ResumeAllValidation"/>.</summary>
        public void SuspendAllValidation()
        {
            _validationSuspended++;
        }

        public void ResumeAllValidation()
        {
            _validationSuspended = Math.Max(0, _validationSuspended - 1);
        }

        /// <summary>
        /// Checks every shown property: its own verifiers, then the binding's property verifiers,
        /// each message at the control of the property it names.
        /// </summary>
        public void ValidateAll()
        {
            if (DeviceBinding == null)
            {
                return;
            }

            foreach (Entry entry in _entries)
            {
                _errorProvider?.SetError(entry.Control, _adapter.Verifier(DeviceBinding, entry.Property.Name)?.FullMessage ?? string.Empty);
            }

            var context = new global::DeviceBinding.Verifiers.DeviceVerifierContext(_adapter, DeviceBinding);
            foreach (var verifier in DeviceBindingType.GetCustomAttributes(true).OfType<global::DeviceBinding.Verifiers.IDevicePropertyVerifier>())
            {
                foreach (var message in verifier.Verify(context).OfType<global::DeviceBinding.Verifiers.IPropertyMessage>())
                {
                    foreach (Entry entry in _entries.Where(entry => entry.Property.Name == message.PropertyName))
                    {
                        _errorProvider?.SetError(entry.Control, message.FullMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the values changed through the controls into the device (the editor commits);
        /// with <paramref name="createMessages"/>, every shown property is checked first and its
        /// message shown at its control.
        /// </summary>
        public void Save(bool createMessages = false)
        {
            if (createMessages)
            {
                ValidateAll();
            }

            Save(false, false);
        }

        private readonly HashSet<Control> _unvalidatedControls = new HashSet<Control>();

        /// <summary>True while <see cref="Reload"/> shows the values read again (the controls' changes are the loader's own).</summary>
        public bool IsReloading { get; private set; }

        /// <summary>While true, a control's change is not taken into the binding (nor checked).</summary>
        public bool IsSuspendValueChangedEvents { get; set; }

        /// <summary>A change of the control is no longer checked by its property's verifiers.</summary>
        public void SuspendValidation(Control control)
        {
            _unvalidatedControls.Add(control);
        }

        /// <summary>The index of the combo box's item whose value is the number; -1 when none is.</summary>
        private static int IndexOf(ComboBox combo, int value)
        {
            for (int index = 0; index < combo.Items.Count; index++)
            {
                object item = combo.Items[index];
                object itemValue = string.IsNullOrEmpty(combo.ValueMember) ? item : System.ComponentModel.TypeDescriptor.GetProperties(item)[combo.ValueMember]?.GetValue(item) ?? item;
                if (int.TryParse(Convert.ToString(itemValue, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) && number == value)
                {
                    return index;
                }
            }

            return -1;
        }
}
}
