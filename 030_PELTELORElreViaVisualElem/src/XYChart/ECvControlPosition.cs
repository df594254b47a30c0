/*
 * Names the curve editor controls that model and view calls address, from data variables to bar
 * and reference curve colors.
 */
namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	public enum ECvControlPosition : byte
	{
		None,
		AxisToUse,
		DataXVariable,
		DataYVariable,
		ChartLineColor,
		ChartLineType,
		ChartLineWidth,
		ChartLineStyle,
		ChartPointType,
		ChartBarColorMain,
		ChartBarColorAlt,
		ChartBarColorBorder,
		CursorVariable,
		CurveVariable,
		RefCurveToUse,
		RefCurveColor
	}
}
