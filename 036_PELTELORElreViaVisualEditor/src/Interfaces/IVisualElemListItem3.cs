namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// An element list item that says whether the element is a rectangle-type shape (whose width and height the list
	/// edits). Written from its callers (the visual editor's element list nodes).
	/// </summary>
	public interface IVisualElemListItem3 : IVisualElemListItem2
	{
		bool RectangleType { get; set; }
	}
}
