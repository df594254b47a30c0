using System;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The compound visual editor's element list tab (written from its caller, the compound visual editor): it lists the
	/// elements of a visual editor and hands the selection made in the list back to it.
	/// </summary>
	public interface IVisualElemListEditor2
	{
		Control Control { get; }

		bool ReadOnly { get; set; }

		void Initialize(IVisualEditor editor, IVisualElemListProvider elemListProvider);

		bool CanExecuteStandardCommand(Guid commandGuid);

		void ExecuteStandardCommand(Guid commandGuid);
	}
}
