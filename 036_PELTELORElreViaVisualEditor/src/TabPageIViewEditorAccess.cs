using System;
using PELTELOR.ElreVia.IECTextEditor;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>The interface tab's IEC text editor as the compound editor's standard commands reach it (written from its caller).</summary>
	internal class TabPageIViewEditorAccess : ITabPageEditorAccess
	{
		private readonly IIECTextEditor2 _view;

		public TabPageIViewEditorAccess(IIECTextEditor2 view)
		{
			_view = view;
		}

		public bool CanExecuteStandardCommand(Guid commandGuid)
		{
			return _view.CanExecuteStandardCommand(commandGuid);
		}

		public void ExecuteStandardCommand(Guid commandGuid)
		{
			_view.ExecuteStandardCommand(commandGuid);
		}
	}
}
