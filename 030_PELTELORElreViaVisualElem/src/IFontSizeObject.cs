namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>The font size of an element: an IEC expression and its unit ("px", or points when empty).</summary>
	public interface IFontSizeObject
	{
		string Expression { get; set; }

		string Unit { get; }
	}
}
