/*
 * Builds the keyboard section of an element's property view and reads the current hotkey state
 * from the project's hotkey configuration. BuildPropertyNodes adds a keyboard parent node and a
 * key node under it. Event and modifier nodes follow only when exactly one key is configured.
 * GetRelevantHotkey scans the configured hotkeys that run a mouse action on this element and
 * merges their key-down and key-up flags. Each property node carries a changed-helper that stores
 * the value it was built with.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.PropertyView;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Hilfsklasse für die Hotkeys-Eigenschaften eines VisualElements.
	/// </summary>
	internal class VisualElementHotkeysHelper
	{
		/// <summary>
		/// The element whose ID selects the hotkeys and whose provider limits the keys and
		/// modifiers offered.
		/// </summary>
		private GenericVisualElem _ve;
		private IHotkeysConfiguration _hotkeys;
		
		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="ve">Das für dieses Helferobjekt zuständige VisualElement.</param>
		/// <param name="hotkeys">Die Projekt-Hotkeys.</param>
		public VisualElementHotkeysHelper(GenericVisualElem ve, IHotkeysConfiguration hotkeys)
		{
			// Both arguments are required, because every later method reads from them without
			// checking.
			if(null == ve)
				throw new ArgumentNullException("ve");
			
			if(null == hotkeys)
				throw new ArgumentNullException("hotkeys");
			
			_ve = ve;
			_hotkeys = hotkeys;	
		}
		
		/// <summary>
		/// Erzeugt die Eigenschaften des VisualElements, die die Hotkeys betreffen.
		/// </summary>
		/// <param name="nodeParent">Der Elternknoten.</param>
		public void BuildPropertyNodes(IPropertyViewNode nodeParent)
		{
			if(null == nodeParent)
				throw new ArgumentNullException("nodeParent");
				
			string stCategory = CategoryUtils.HotkeysRootCategory;
			// The parent keyboard node goes in first, so the key, event and modifier nodes can
			// then be appended under it.
			IPropertyViewNode ndVE = Utilities.CreatePropertyViewNode(Strings.PropertyNodeInputHotkeys_Name, Strings.PropertyNodeInputHotkeys_Description, stCategory,
				PropertyViewAccess.Edit, PropertyViewType.TypeMenu);
			ndVE.Item.Tag = "KeyboardNode";
			InsertNodeToParent(nodeParent , ndVE);
			
			// ist der Hotkey eindeutig/konfiguriert ?
			bool bAmbigousHotkey;
			HotkeyRaiseEvents eventsRaised;
			// Finds the element's hotkey and the events it raises; if the configured hotkeys
			// differ, it returns the first one and sets bAmbigousHotkey.
			IHotkey hotkeyOptional = GetRelevantHotkey(out bAmbigousHotkey, out eventsRaised);
			
			string stKeyCanonical;
			string stKeyName;
			PropertyViewAccess eAccessRights;
			if(bAmbigousHotkey)
			{
				// If the hotkeys differ, no single key can be named, so the node shows a bracketed
				// placeholder and can be edited but not deleted.
				stKeyCanonical = stKeyName = string.Format("<{0}>", Strings.HotkeyAmbigous);
				eAccessRights = PropertyViewAccess.Edit;
			}
			else
			{
				// With no hotkey the key is the empty string; otherwise the canonical name is
				// shown localized when the element has a provider.
				stKeyCanonical = null == hotkeyOptional ? string.Empty : hotkeyOptional.CanonicalKeyName;
				stKeyName = stKeyCanonical;
				if(null != _ve.HotkeysProvider && null != stKeyCanonical)
				{
					stKeyName = _ve.HotkeysProvider.GetLocalizedKeyName(stKeyCanonical);
				}
				eAccessRights = PropertyViewAccess.EditAndDelete;
			}
			  
			// die eigentliche Taste
			IPropertyViewNode ndVEChild = Utilities.CreatePropertyViewNode(Strings.PropertyNodeHotkey_Name, Strings.PropertyNodeHotkey_Description, stCategory,
				eAccessRights, PropertyViewType.TypeComboListEdit, 
				stKeyName, new VisualElementHotkeysPropertiesChangedHelper_Key(stKeyCanonical, _ve.Id));
			// The combo offers the provider's keys, while the changed-helper stores the canonical
			// name, not the localized display text, as the old value.
			ndVEChild.Item.EditorFactory = new HotkeysPropertyEditorFactory(GetHotkeysAutocompleteData());
			InsertNodeToParent(ndVE, ndVEChild);
				
			// die Events nur anzeigen, falls die Taste eindeutig konfiguriert ist !
			if(!bAmbigousHotkey && !string.IsNullOrEmpty(stKeyCanonical))
			{
				EnumPropertyWrapper wrapper = new EnumPropertyWrapper(MouseEventStrings);
				// The event flags are passed as an int both to the wrapper that the editor draws
				// and to the changed-helper as the old value.
				int iEvents = (int)eventsRaised;
				wrapper.StandardObject = iEvents;
				
				// die Events
				ndVEChild = Utilities.CreatePropertyViewNode(Strings.PropertyNodeHotkeyEvents_Name, Strings.PropertyNodeHotkeyEvents_Description, stCategory,
					PropertyViewAccess.EditAndDelete, PropertyViewType.TypeControlEditor, wrapper.StandardObject,
					new VisualElementHotkeysPropertiesChangedHelper_Events(iEvents, _ve.Id));
				ndVEChild.Item.ObjectWrapper = wrapper;
				InsertNodeToParent(ndVE, ndVEChild);
								
				// die speziellen Shift-, Control- und Alt-Modifier
				AddModifierNodeIfSupported(HotkeyModifiers.Shift, ndVE, hotkeyOptional);
				AddModifierNodeIfSupported(HotkeyModifiers.Alt, ndVE, hotkeyOptional);
				AddModifierNodeIfSupported(HotkeyModifiers.Control, ndVE, hotkeyOptional);
			}
		}
		private void AddModifierNodeIfSupported(HotkeyModifiers modifier, IPropertyViewNode parent, IHotkey optionalKeyData)
		{
			System.Diagnostics.Debug.Assert(null != parent);
			
			if(SupportsModifier(modifier))
			{
				// existiert eine aktuelle Tasten-Config ?
				bool bCurrentState = null != optionalKeyData && HotkeyModifiers.None != (modifier & optionalKeyData.Modifiers);
				// The resource keys come from the modifier's name, so Shift looks up
				// "PropertyNodeHotkeyShift_Name" and "PropertyNodeHotkeyShift_Description".
				string stPropertyName = string.Format("PropertyNodeHotkey{0}_Name", modifier.ToString());
				string stPropertyDescription = string.Format("PropertyNodeHotkey{0}_Description", modifier.ToString());
				IPropertyViewNode ndVEChild = Utilities.CreatePropertyViewNode(APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), stPropertyName),
				 	APEnvironment.Engine.ResourceManager.GetString(typeof(Strings), stPropertyDescription),
					parent.Item.Category, PropertyViewAccess.EditAndDelete, PropertyViewType.TypeCheckBox, bCurrentState,
					new VisualElementHotkeysPropertiesChangedHelper_Modifier(modifier, bCurrentState, _ve.Id));
				InsertNodeToParent(parent , ndVEChild);
			}
		}
		private bool SupportsModifier(HotkeyModifiers mod)
		{
			// Without a provider every modifier counts as supported; with one, the modifier's bit
			// must be set in AvailableModifiers.
			return null == _ve.HotkeysProvider || HotkeyModifiers.None != (_ve.HotkeysProvider.AvailableModifiers & mod);
		}
		
		/// <summary>
		/// Each entry pairs a localized key name with its canonical name. The list is empty without
		/// a provider, and otherwise is sorted by display text using culture-aware string.Compare.
		/// </summary>
		private IEnumerable<InputHelpComboBoxTreeTableViewEditorData> GetHotkeysAutocompleteData()
		{
			List<InputHelpComboBoxTreeTableViewEditorData> datas = new List<InputHelpComboBoxTreeTableViewEditorData>();
			IAvailableHotkeysProvider provider = _ve.HotkeysProvider;
			
			if(null != provider)
			{
				foreach(string stCanonicalKeyName in provider.AvailableKeys)
				{
					datas.Add(new InputHelpComboBoxTreeTableViewEditorData(provider.GetLocalizedKeyName(stCanonicalKeyName), stCanonicalKeyName));
				}
			}
			datas.Sort(delegate(InputHelpComboBoxTreeTableViewEditorData data1, InputHelpComboBoxTreeTableViewEditorData data2) 
			{
				return string.Compare(data1.Text, data2.Text );
			});
			return datas;
		}
		private void InsertNodeToParent(IPropertyViewNode nodeParent, IPropertyViewNode node)
		{
			System.Diagnostics.Debug.Assert(null != nodeParent);
			System.Diagnostics.Debug.Assert(null != node);
			
			// The parent is set before the node is appended, so both sides of the link are in
			// place.
			node.ParentNode = nodeParent;
			nodeParent.AppendChild(node);
		}
		/// <summary>
		/// Only hotkeys for this element that run an IExecuteMouseAction count. Example: two such
		/// entries with the same key and modifiers, one reacting on key down and one on key up,
		/// give KeyDown|KeyUp and are not ambiguous.
		/// </summary>
		private IHotkey GetRelevantHotkey(out bool bAmbigousKeys, out HotkeyRaiseEvents events)
		{
			System.Diagnostics.Debug.Assert(null != _hotkeys);
			IHotkey current = null;
			
			bAmbigousKeys = false;
			events = HotkeyRaiseEvents.None;
			foreach(IHotkeyInput input in _hotkeys.ConfiguredHotkeys)
			{
				if(_ve.Id == input.ElementId && input.InputAction is IExecuteMouseAction)
				{
					if(null == current)
					{
						current = input.Hotkey;
						// The first match sets the event to KeyDown or KeyUp, depending on
						// ReactToKeyDown.
						events = input.Hotkey.ReactToKeyDown ? HotkeyRaiseEvents.KeyDown : HotkeyRaiseEvents.KeyUp;
					}
					else if(input.Hotkey.CanonicalKeyName == current.CanonicalKeyName && input.Hotkey.Modifiers == current.Modifiers)
					{
						// A match with the same key name and modifiers adds its event flag to
						// those already collected.
						if(input.Hotkey.ReactToKeyDown)
							events |= HotkeyRaiseEvents.KeyDown;
						else
							events |= HotkeyRaiseEvents.KeyUp;
					}
					else
					{
						// A different key or different modifiers make the hotkey ambiguous; the
						// scan stops and returns the first hotkey with the events collected so
						// far.
						bAmbigousKeys = true;
						return current;
					}
				}
			}
			return current;
		}
		private static string[] MouseEventStrings
		{
			get 
			{ 
				// Four labels in the order none, down, up, down-and-up, which EnumPropertyWrapper
				// uses for the events node.
				return new string[] { Strings.HotkeyRaiseMouse_None, Strings.HotkeyRaiseMouse_Down, Strings.HotkeyRaiseMouse_Up, Strings.HotkeyRaiseMouse_DownUp }; 
			}
		}
	}
}
