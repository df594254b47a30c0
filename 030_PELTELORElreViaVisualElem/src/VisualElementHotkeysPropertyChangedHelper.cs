using System;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Hilfsklasse zum Handling der <see cref="IPropertyViewNodeData.PropertiesChanged"/>-Methode
	/// beim <see cref="VisualElementHotkeysHelper"/>.
	/// </summary>
	abstract internal class VisualElementHotkeysPropertiesChangedHelper
	{
		/// <summary>
		/// Liefert die immer gültige Art des geänderten Eigenschaftswertes.
		/// </summary>
		abstract protected VisualElementHotkeyConfigurationChangedValue ValueType { get; }
		
		private object _oldValue;
		private int _iElementId;
		private System.Collections.ArrayList _ElemAccessRights;

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="objOld">Der alte Wert.</param>
		/// <param name="iElementId">Die ID des zugehörigen VisualElements. Dieses wird beim Ändern des Eigenschaftswertes, also beim Eventauslösen
		/// von <see cref="GenericVisualElem.RaiseHotkeysChanged"/> benötigt.</param>
		protected VisualElementHotkeysPropertiesChangedHelper(object objOld, int iElementId)
		{
			_oldValue = objOld;
			_iElementId = iElementId;
		}
		
		/// <summary>
		/// Aktualisiert den Wert des VisualElements sowie den der Eigenschaft.
		/// </summary>
		/// <param name="pn">Die geänderte Eigenschaft.</param>
		/// <param name="veToUpdate">Das VisualElement, dessen korrespondierenden Eigenschaftswert (zum Zeitpunkt der Erzeugung
		/// dieses VisualElementHotkeys-Objekts) verändert werden soll.</param>
		/// <param name="value">Der neue Wert.</param>		
		/// <param name="ElemAccessRights">Die Zugriffsrechte des VisualElements.</param>
		/// <returns>Der alte Eigenschaftswert.</returns>
		public object HandlePropertiesChanged(IPropertyViewNode pn, GenericVisualElem veToUpdate, object value, System.Collections.ArrayList ElemAccessRights)
		{
			if(null == veToUpdate)
				throw new ArgumentNullException("veToUpdate");
				
			// This must be stored before the event args are built, because
			// CreateEventArgsWithAccessRights reads this field.
			_ElemAccessRights = ElemAccessRights;
			// The compiler version decides whether the raised event carries access rights.
			if(CompilerVersions.GE_V35_4)
			{
				veToUpdate.RaiseHotkeysWithAccessRighsChanged(CreateEventArgsWithAccessRights(value));
			}else{
				veToUpdate.RaiseHotkeysChanged(CreateEventArgs(value));					
			}
				
			// den Knoten aktualisieren
			if(null != pn)
			{
				AssignValueToPropertyNode(pn, value);								
			}
			// The old value from construction is returned, not the value the node showed before
			// this change.
			return _oldValue;
		}
		protected virtual void AssignValueToPropertyNode(IPropertyViewNode pn, object value)
		{
			pn.Item.DataObject = value;
		}
		
		private VisualElementHotkeyConfigurationChangedEventArgs CreateEventArgs(object value)
		{
			return new VisualElementHotkeyConfigurationChangedEventArgs(ValueType, value, _iElementId);
		}
		
		private VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights CreateEventArgsWithAccessRights(object value)
		{
			return new VisualElementHotkeyConfigurationChangedEventArgsWithAccessRights(ValueType, value, _iElementId, _ElemAccessRights);
		}
	}
	
	internal class VisualElementHotkeysPropertiesChangedHelper_Key : VisualElementHotkeysPropertiesChangedHelper
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		internal VisualElementHotkeysPropertiesChangedHelper_Key(string stOldValue, int iElementId) : base(stOldValue, iElementId)
		{
		}
		
		/// <summary>
		/// Liefert <see cref="VisualElementHotkeyConfigurationChangedValue.KeyName"/>.
		/// </summary>
		protected override VisualElementHotkeyConfigurationChangedValue ValueType
		{
			get { return VisualElementHotkeyConfigurationChangedValue.KeyName; }
		}		
	}
	
	internal class VisualElementHotkeysPropertiesChangedHelper_Events : VisualElementHotkeysPropertiesChangedHelper
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		internal VisualElementHotkeysPropertiesChangedHelper_Events(int iOldValue, int iElementId) : base(iOldValue, iElementId)
		{
		}
		
		/// <summary>
		/// Liefert <see cref="VisualElementHotkeyConfigurationChangedValue.HotkeyEvents"/>.
		/// </summary>
		protected override VisualElementHotkeyConfigurationChangedValue ValueType
		{
			get { return VisualElementHotkeyConfigurationChangedValue.HotkeyEvents; }
		}		
		
		protected override void AssignValueToPropertyNode(IPropertyViewNode pn, object value)
		{
			// Ownerdraw-Editor benötigt gewrapptes Objekt
			pn.Item.ObjectWrapper.StandardObject = value;
		}
	}
	
	internal class VisualElementHotkeysPropertiesChangedHelper_Modifier : VisualElementHotkeysPropertiesChangedHelper
	{
		HotkeyModifiers _relevantModifier;
		
		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="bSetBefore">True bei gesetzter Checkbox.</param>
		internal VisualElementHotkeysPropertiesChangedHelper_Modifier(HotkeyModifiers modifier, bool bSetBefore, int iElementId) : base(bSetBefore, iElementId)
		{
			_relevantModifier = modifier;
		}
		
		/// <summary>
		/// Liefert <see cref="VisualElementHotkeyConfigurationChangedValue.UseAlt"/>, <see cref="VisualElementHotkeyConfigurationChangedValue.UseShift"/>
		/// oder <see cref="VisualElementHotkeyConfigurationChangedValue.UseControl"/>, abhängig vom Modifier. 
		/// </summary>
		protected override VisualElementHotkeyConfigurationChangedValue ValueType
		{
			get 
			{ 
				switch(_relevantModifier)
				{
					case HotkeyModifiers.Alt: return VisualElementHotkeyConfigurationChangedValue.UseAlt;
					case HotkeyModifiers.Shift: return VisualElementHotkeyConfigurationChangedValue.UseShift;
					case HotkeyModifiers.Control: return VisualElementHotkeyConfigurationChangedValue.UseControl;
					// Only Alt, Shift and Control map to a change value; a combined or None
					// modifier ends up here.
					default: throw new InvalidOperationException("Unexpected hotkeys modifier");
				}
			}
		}
	}
	
	internal class VisualElementHotkeysPropertiesChangedHelper_AccessRights : VisualElementHotkeysPropertiesChangedHelper
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		internal VisualElementHotkeysPropertiesChangedHelper_AccessRights(object stOldValue, int iElementId) : base(stOldValue, iElementId)
		{
		}
		
		/// <summary>
		/// Liefert <see cref="VisualElementHotkeyConfigurationChangedValue.AccessRights"/>.
		/// </summary>
		protected override VisualElementHotkeyConfigurationChangedValue ValueType
		{
			get { return VisualElementHotkeyConfigurationChangedValue.AccessRights; }
		}		
	}
}
