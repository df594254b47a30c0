namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element that knows the group it is nested in and gives its rectangle with its rotation taken into account.
	/// Written from its callers (the visual editor's grouping, alignment, z-order and paste).
	/// </summary>
	public interface IVisualElem13 : IVisualElem8
	{
		/// <summary>The element's rectangle; with bRotated the bounds of the rotated and sheared shape.</summary>
		void GetRect(ref System.Drawing.Rectangle rect, bool bAbsolute, bool bIncludeBorder, bool bRotated);

		/// <summary>The group element (or the visualisation) the element is nested in, or null for a top-level element.</summary>
		IVisualElem NestedElementParent { get; }
	}
}
