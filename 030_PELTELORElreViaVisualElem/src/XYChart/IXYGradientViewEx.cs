namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// A gradient of an XY chart background: its ARGB colors, each with the style color it was
	/// chosen from (index 1 holds the style entry's name; null for a plain color).
	/// </summary>
	public interface IXYGradientViewEx
	{
		int Color1 { get; }

		object[] NamedColor1 { get; }

		int Color2 { get; }

		object[] NamedColor2 { get; }

		int ColorBrightness { get; }

		object[] NamedColorBrightness { get; }

		int Angle { get; }

		int CenterX { get; }

		int CenterY { get; }

		/// <summary>An EXYGradientTypes value.</summary>
		int GradientType { get; }

		/// <summary>0 where the gradient runs between its two colors.</summary>
		int UseTwoColors { get; }
	}
}
