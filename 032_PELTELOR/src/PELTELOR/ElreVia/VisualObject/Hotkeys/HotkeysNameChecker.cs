using System.Linq;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>
	/// The hotkey name checker 036 injects by its guid: a name is valid where it is the canonical name of one of the
	/// standard keys (the names the key mapping list declares). Written from its callers (030's hotkey property editor).
	/// </summary>
	[TypeGuid("{74ba1014-ac96-4c3a-a2d6-96ee1b1b32cf}")]
	internal class HotkeysNameChecker : IHotkeysNameChecker
	{
		public bool Check(string stKeyName, bool bThrowIfInvalid)
		{
			bool bValid = new AllStandardKeysHotkeyProvider().AvailableKeys.Contains(stKeyName);
			if (!bValid && bThrowIfInvalid)
				throw new System.ArgumentException(string.Format(Strings.InvalidHotkeyName_Error, stKeyName), "stKeyName");
			return bValid;
		}
	}
}
