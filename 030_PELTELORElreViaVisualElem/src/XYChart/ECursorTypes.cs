namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The XY chart's cursor.
	/// </summary>
	public enum ECursorTypes
	{
		CrsNoCursor,
		CrsCross,
		CrsVertical,
		CrsCrossShort,
		CrsInterceptor
	}
}
