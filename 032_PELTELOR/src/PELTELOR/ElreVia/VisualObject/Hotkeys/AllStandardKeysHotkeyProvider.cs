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
	}
}
