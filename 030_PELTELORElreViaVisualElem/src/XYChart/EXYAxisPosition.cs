namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// Which side an XY chart axis stands on; the X axis has its own.
	/// </summary>
	public enum EXYAxisPosition
	{
		EXY_AXIS_X,
		EXY_AXIS_LEFT,
		EXY_AXIS_RIGHT
	}
}
