namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Tells which hotkey setting of an element the user changed and to what. Written from its callers (the element's
	/// hotkey property helper builds it from the kind of setting, the new value and the element's id; the visual
	/// editor's hotkey update reads the setting back).
	/// </summary>
	public class VisualElementHotkeyConfigurationChangedEventArgs : System.EventArgs
	{
		private readonly VisualElementHotkeyConfigurationChangedValue _changedValue;
		private readonly object _value;
		private readonly int _iElementId;

		public VisualElementHotkeyConfigurationChangedEventArgs(VisualElementHotkeyConfigurationChangedValue changedValue, object value, int iElementId)
		{
			_changedValue = changedValue;
			_value = value;
			_iElementId = iElementId;
		}

		/// <summary>Which setting changed.</summary>
		public VisualElementHotkeyConfigurationChangedValue ChangedValue
		{
			get { return _changedValue; }
		}

		/// <summary>The id of the element whose hotkey changed.</summary>
		public int ElementId
		{
			get { return _iElementId; }
		}

		/// <summary>The new key name, where the key name changed.</summary>
		public string KeyName
		{
			get { return _changedValue == VisualElementHotkeyConfigurationChangedValue.KeyName ? _value as string : null; }
		}

		/// <summary>The new state of the Alt modifier, where it changed.</summary>
		public bool Alt
		{
			get { return IsSet(VisualElementHotkeyConfigurationChangedValue.UseAlt); }
		}

		/// <summary>The new state of the Shift modifier, where it changed.</summary>
		public bool Shift
		{
			get { return IsSet(VisualElementHotkeyConfigurationChangedValue.UseShift); }
		}

		/// <summary>The new state of the Control modifier, where it changed.</summary>
		public bool Control
		{
			get { return IsSet(VisualElementHotkeyConfigurationChangedValue.UseControl); }
		}

		/// <summary>The key events the hotkey now reacts to, where they changed (the property view hands them as their number).</summary>
		public HotkeyRaiseEvents HotkeyEvents
		{
			get { return _changedValue == VisualElementHotkeyConfigurationChangedValue.HotkeyEvents && (_value is HotkeyRaiseEvents || _value is int) ? (HotkeyRaiseEvents)(int)_value : default(HotkeyRaiseEvents); }
		}

		private bool IsSet(VisualElementHotkeyConfigurationChangedValue changedValue)
		{
			return _changedValue == changedValue && _value is bool && (bool)_value;
		}
	}
}
