namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The XY chart's background.
	/// </summary>
	public enum EXYBackgroundType
	{
		XYBkgNo,
		XYBkgPlain,
		XYBkgGradient,
		XYBkgImage,
		XYBkgFromStyle
	}
}
