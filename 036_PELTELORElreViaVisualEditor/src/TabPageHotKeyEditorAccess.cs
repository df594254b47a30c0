using System;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>The hotkeys tab's editor as the compound editor's standard commands reach it (written from its caller).</summary>
	internal class TabPageHotKeyEditorAccess : ITabPageEditorAccess
	{
		private readonly IHotkeysConfigurationEditor2 _editor;

		public TabPageHotKeyEditorAccess(IHotkeysConfigurationEditor2 editor)
		{
			_editor = editor;
		}

		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return _editor.CanExecuteStandardCommand(commandGuid);
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
			_editor.ExecuteStandardCommand(commandGuid);
		}
	}
}
