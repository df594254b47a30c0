namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// Which zero lines the XY chart draws.
	/// </summary>
	public enum EZeroLineTypes
	{
		ZRONoZero,
		ZROYAxis,
		ZROXAxis,
		ZROBoth
	}
}
