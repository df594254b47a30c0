using System;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The editor on a tab page of the compound visual editor's top panel, to which the compound editor hands the
	/// standard commands while that tab is active (written from its caller, the compound visual editor).
	/// </summary>
	internal interface ITabPageEditorAccess
	{
		bool CanExecuteStandardCommand(Guid commandGuid);

		void ExecuteStandardCommand(Guid commandGuid);
	}
}
