namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// Whether a curve is drawn as a line or as bars.
	/// </summary>
	public enum EXYCurveChartType
	{
		EXY_CHART_TYPE_LINE,
		EXY_CHART_TYPE_BAR
	}
}
