namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element that says whether its shape is a rectangle (sized by its bottom-right corner).
	/// Written from its callers (the visual editor's element list, which edits position and size).
	/// </summary>
	public interface IVisualElem17 : IVisualElem15
	{
		/// <summary>Whether the element is a rectangle-type shape, whose width and height can be edited.</summary>
		bool RectangleType { get; }
	}
}
