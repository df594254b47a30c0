using PELTELOR.ElreVia.Core.Views;

namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The editor that shows a visualisation together with its interface (written from its callers: the project
	/// event watcher, which has the visualisation editors save and reload when their target device changed, the
	/// element multiplier, which reads the selection of the editor in front, and the visual editor, which checks
	/// that the compound editor in front holds it).
	/// </summary>
	public interface ICompoundVisualEditor : IEditorView, IEditor
	{
		/// <summary>The visual editor (the canvas) the compound editor holds.</summary>
		IVisualEditor VisualEditor { get; }
	}
}
