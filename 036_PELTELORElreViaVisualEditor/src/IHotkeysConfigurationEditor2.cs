using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The compound visual editor's hotkeys tab (written from its caller, the compound visual editor): it shows the hotkey
	/// configuration of the host editor's object, and a position in it is a hotkey's id.
	/// </summary>
	public interface IHotkeysConfigurationEditor2
	{
		Control Control { get; }

		bool ReadOnly { get; set; }

		/// <summary>Raised when the user changed the hotkey configuration.</summary>
		event EventHandler ModificationDone;

		void Initialize(IEditor hostEditor, IHotkeysConfigurationProvider configurationProvider, IAvailableHotkeysProvider availableHotkeysProvider);

		void Reload();

		int ComparePositions(long nPosition1, long nPosition2);

		void GetSelection(out long nPosition, out int nLength);

		void Select(long nPosition, int nLength);

		bool CanExecuteStandardCommand(Guid commandGuid);

		void ExecuteStandardCommand(Guid commandGuid);
	}
}
