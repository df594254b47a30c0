namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element that may be drawn transformed (rotated) (written from its caller, the visualisation editor, which places
	/// the text box of an element's in-place text edit over the rotated element).
	/// </summary>
	public interface IVisualElem20 : IVisualElem
	{
		/// <summary>The element's transformation; null where it has none.</summary>
		IVisualElemTransformation Transformation { get; }
	}
}
