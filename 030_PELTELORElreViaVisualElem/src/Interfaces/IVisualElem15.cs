namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element that can be the first of a selection (the one alignment and sizing commands follow).
	/// Written from its callers (the visual editor's selection by mouse, by the element list and on paste).
	/// </summary>
	public interface IVisualElem15 : IVisualElem13
	{
		/// <summary>Whether the element was selected first.</summary>
		bool FirstSelected { get; set; }
	}
}
