namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// How a background image fills its area.
	/// </summary>
	public enum EXYBackgroundImageStyle
	{
		ISO,
		ANISO,
		FIXED
	}
}
