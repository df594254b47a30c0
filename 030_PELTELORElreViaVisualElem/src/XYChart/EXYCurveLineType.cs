namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// How a line curve joins its points.
	/// </summary>
	public enum EXYCurveLineType
	{
		EXY_CHART_LINE_LINE,
		EXY_CHART_LINE_STEP_LOW,
		EXY_CHART_LINE_STEP_HIGH,
		EXY_CHART_LINE_ONLY_POINTS
	}
}
