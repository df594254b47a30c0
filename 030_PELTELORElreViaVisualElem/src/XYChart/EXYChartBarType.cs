namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// Whether a bar curve's bars have a fixed or a variable width.
	/// </summary>
	public enum EXYChartBarType
	{
		EXY_BAR_TYPE_FIXED,
		EXY_BAR_TYPE_VARIABLE
	}
}
