namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// How a curve marks its points.
	/// </summary>
	public enum EXYPointType
	{
		EXY_POINT_DOT,
		EXY_POINT_CROSS,
		EXY_POINT_NONE
	}
}
