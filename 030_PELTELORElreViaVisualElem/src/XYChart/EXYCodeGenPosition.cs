namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The XY chart's editor fields a generated error points at (through the configurator's position).
	/// </summary>
	public enum EXYCodeGenPosition
	{
		BACKGROUND,
		UPDATE_VARIABLE,
		AUTOUPD_ENA_VARIABLE,
		CURSOR_POS_VARIABLE,
		AXIS_VARIABLE,
		CURVE_VARIABLE,
		VALUE_VARIABLE,
		DATA_X,
		DATA_Y
	}
}
