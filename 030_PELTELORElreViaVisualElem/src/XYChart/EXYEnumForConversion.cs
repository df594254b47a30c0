namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The editor enums whose runtime value the XY chart's code generation hands out (GetEnumValueRT).
	/// </summary>
	public enum EXYEnumForConversion
	{
		ECX_BG_TYPE,
		ECX_GRADIENT_TYPE,
		ECX_IMAGE_STYLE,
		ECX_ZEROLINE_TYPE,
		ECX_PEN_STYLE,
		ECX_GRID_TYPE,
		ECX_AXIS_POS,
		ECX_AXIS_BG_TYPE,
		ECX_AXIS_OPT,
		ECX_LABEL_POS,
		ECX_CURSOR_TYPE
	}
}
