using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// The provider of all standard keys (036 injects it by its guid). The standard keys have no translated names in the
	/// resources, so a key is shown by its canonical name. Written from its callers (HotkeysCodeGeneration, 036's
	/// DependencyBag).
	/// </summary>
	[TypeGuid("{cb73a13e-6ccc-4bc6-8859-f5aa98bb116b}")]
	internal class AllStandardKeysHotkeyProvider : IAvailableTargetProvider, IAvailableHotkeysProvider
	{
		public string GetLocalizedKeyName(string stCanonicalKeyName)
		{
			return stCanonicalKeyName;
		}

		/// <summary>Every key of the keyboard but the modifier keys, by its canonical name (HotkeysMappingTable).</summary>
		public System.Collections.Generic.IEnumerable<string> AvailableKeys
		{
			get
			{
				foreach (string stName in System.Enum.GetNames(typeof(System.Windows.Forms.Keys)))
				{
					System.Windows.Forms.Keys key = (System.Windows.Forms.Keys)System.Enum.Parse(typeof(System.Windows.Forms.Keys), stName);
					if ((key & System.Windows.Forms.Keys.Modifiers) == 0 && key != System.Windows.Forms.Keys.KeyCode && key != System.Windows.Forms.Keys.None)
						yield return HotkeysMappingTable.GetCanonicalKeyName(stName);
				}
			}
		}

		/// <summary>The standard keys go with each modifier.</summary>
		public HotkeyModifiers AvailableModifiers
		{
			get { return HotkeyModifiers.Shift | HotkeyModifiers.Alt | HotkeyModifiers.Control; }
		}
	}
}
