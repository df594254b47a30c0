using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// Hands the hotkeys editor the hotkey configuration of the object it edits (written from its caller, the compound
	/// visual editor, which initializes its hotkeys tab with one).
	/// </summary>
	public interface IHotkeysConfigurationProvider
	{
		IHotkeysConfiguration GetHotkeysConfiguration(IObject obj);
	}
}
