namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>The font of an XY chart label.</summary>
	public interface IXYNamedFontDescription
	{
		string Name { get; }

		int Size { get; }

		System.Drawing.FontStyle Style { get; }
	}
}
