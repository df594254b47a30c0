using System;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>The element list tab's editor as the compound editor's standard commands reach it (written from its caller).</summary>
	internal class TabPageVisualElemListEditorAccess : ITabPageEditorAccess
	{
		private readonly IVisualElemListEditor2 _editor;

		public TabPageVisualElemListEditorAccess(IVisualElemListEditor2 editor)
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
