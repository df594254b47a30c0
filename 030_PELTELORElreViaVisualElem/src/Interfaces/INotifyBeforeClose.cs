namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// A control an element shows in the editor that is told before the editor closes, so it can stop what it runs
	/// (written from its caller, the visualisation editor, which tells every such control among its child controls).
	/// </summary>
	public interface INotifyBeforeClose
	{
		/// <summary>The editor is about to close.</summary>
		void BeforeClose();
	}
}
