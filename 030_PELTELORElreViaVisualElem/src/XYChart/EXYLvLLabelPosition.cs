namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// Where a level line's label stands.
	/// </summary>
	public enum EXYLvLLabelPosition
	{
		EXY_LVLLABEL_POS_INLINE,
		EXY_LVLLABEL_POS_ABOVE,
		EXY_LVLLABEL_POS_BELOW,
		EXY_LVLLABEL_POS_LEFT,
		EXY_LVLLABEL_POS_RIGHT
	}
}
