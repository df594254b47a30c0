namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The editor of a visualisation (the visualisation editor implements it; written from its callers: the project event
	/// watcher, which has the visualisation editors save and reload when their target device changed, the compound editor,
	/// which hands it on, and the commands and UI Automation providers, which read its control and its selection).
	/// </summary>
	public interface IVisualEditor : PELTELOR.ElreVia.Core.Views.IEditorView
	{
		/// <summary>The number of selected elements.</summary>
		int SelectionCount { get; }

		/// <summary>The source position of the selected element's selected property, -1 and 0 where there is none.</summary>
		void GetSelection(out long nPosition, out int nLength);

		/// <summary>Selects the element and property at the source position.</summary>
		void Select(long nPosition, int nLength);
	}
}
