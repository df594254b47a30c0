namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Written from its caller (the editor hands each element it reads the context of the
	/// visualisation it edits in, instead of the target constraints and hotkeys one by one): an
	/// element that takes the editor's context.
	/// </summary>
	public interface IVisualElem12 : IVisualElem8
	{
		void SetEditorContext(IVisualElemEditiorContext context);
	}
}
