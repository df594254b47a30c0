using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The hotkey configuration of a visualisation object (written from its caller, the compound visual editor's
	/// hotkeys tab); an object that holds none gives null.
	/// </summary>
	internal class VisualObjectHotkeyConfigurationProvider : IHotkeysConfigurationProvider
	{
		public IHotkeysConfiguration GetHotkeysConfiguration(IObject obj)
		{
			IVisualObject4 visualObject = obj as IVisualObject4;
			return visualObject == null ? null : visualObject.Hotkeys;
		}
	}
}
