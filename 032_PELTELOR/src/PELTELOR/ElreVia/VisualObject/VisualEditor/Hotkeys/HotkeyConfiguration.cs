using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject.VisualEditor.Hotkeys
{
	/// <summary>
	/// The hotkeys configured for a visualisation or the visualisation manager, stored with it: written
	/// from its callers, the visual object and the manager, which create it, give it their range of
	/// hotkey source positions and ask it for the text at a hotkey position; code generation and
	/// refactoring go through the configured hotkeys, finding one by the id its position masks out.
	/// </summary>
	[TypeGuid("{A818C341-1DC9-48A0-8D09-707156B44480}")]
	[StorageVersion("3.3.1.0")]
	public class HotkeyConfiguration : GenericObject2, IHotkeysConfiguration
	{
		[DefaultSerialization("Hotkeys")]
		[DefaultDuplication(DuplicationMethod.Deep)]
		private List<IHotkeyInput> _hotkeys = new List<IHotkeyInput>();

		[DefaultSerialization("RangeStart")]
		private long _lRangeStart;

		[DefaultSerialization("RangeMask")]
		private long _lRangeMask;

		public HotkeyConfiguration()
		{
		}

		/// <summary>Takes the owner's range of hotkey positions: its start and the mask that takes a hotkey's id out of a position.</summary>
		public void Initialize(long lStartPosition, long lEndPosition)
		{
			_lRangeStart = lStartPosition;
			_lRangeMask = lEndPosition;
		}

		public ICollection<IHotkeyInput> ConfiguredHotkeys
		{
			get { return _hotkeys; }
		}

		public long IdRangeMask
		{
			get { return _lRangeMask; }
		}

		/// <summary>The hotkey the position stands for, by its modifiers and key; empty where none has the position's id.</summary>
		public string GetPositionText(long nPosition)
		{
			IHotkeyInput hotkey = FindByPosition(nPosition);
			return hotkey != null ? GetKeyText(hotkey) : string.Empty;
		}

		/// <summary>The text at the position: the key of the hotkey it stands for, whose length it gives; null where none has the position's id.</summary>
		public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
		{
			IHotkeyInput hotkey = FindByPosition(nPosition);
			if (hotkey == null)
			{
				return null;
			}
			string stText = GetKeyText(hotkey);
			nLength = stText.Length;
			return stText;
		}

		private IHotkeyInput FindByPosition(long nPosition)
		{
			long lId = nPosition & _lRangeMask;
			foreach (IHotkeyInput hotkey in _hotkeys)
			{
				if (hotkey.Id == lId)
				{
					return hotkey;
				}
			}
			return null;
		}

		/// <summary>The modifiers and the key, as "Control+Shift+F1".</summary>
		private static string GetKeyText(IHotkeyInput hotkey)
		{
			if (hotkey.Hotkey == null)
			{
				return string.Empty;
			}
			string stText = hotkey.Hotkey.CanonicalKeyName ?? string.Empty;
			foreach (HotkeyModifiers modifier in new HotkeyModifiers[] { HotkeyModifiers.Shift, HotkeyModifiers.Alt, HotkeyModifiers.Control })
			{
				if ((hotkey.Hotkey.Modifiers & modifier) != 0)
				{
					stText = modifier + "+" + stText;
				}
			}
			return stText;
		}

		public List<IHotkeyInput> GetHotkeysForElement(int iElementId)
		{
			return _hotkeys.FindAll(hotkey => hotkey.ElementId == iElementId);
		}

		public void RemoveHotkeyInput(long lId)
		{
			_hotkeys.RemoveAll(hotkey => hotkey.Id == lId);
		}

		public void AddHotkeyInput(IHotkeyInput input)
		{
			_hotkeys.Add(input);
		}

		/// <summary>The new hotkey's id is one above the highest the configuration holds.</summary>
		public IHotkeyInput CreateHotkey(string stCanonicalKeyName, HotkeyModifiers modifiers, bool bReactToKeyDown, IHotkeyAction action, int nElementId)
		{
			long lId = 1;
			foreach (IHotkeyInput hotkey in _hotkeys)
			{
				lId = Math.Max(lId, hotkey.Id + 1);
			}
			return new HotkeyInput(lId, stCanonicalKeyName, modifiers, bReactToKeyDown, action, nElementId);
		}

		public IHotkeyActionFactory ActionFactory
		{
			get { return new PELTELOR.ElreVia.VisualEditor.Hotkeys.HotkeyActionFactory(); }
		}
	}
}
