namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// When the XY chart reads its data: on its update variable or by itself.
	/// </summary>
	public enum EXYUpdateType
	{
		EXY_UPD_VARIABLE,
		EXY_UPD_AUTOMATIC
	}
}
