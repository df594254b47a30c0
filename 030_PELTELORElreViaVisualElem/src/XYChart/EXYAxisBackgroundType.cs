namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// An XY chart axis's background.
	/// </summary>
	public enum EXYAxisBackgroundType
	{
		XYAxisBkgNo,
		XYAxisBkgPlain,
		XYAxisBkgGradient,
		XYAxisBkgImage
	}
}
