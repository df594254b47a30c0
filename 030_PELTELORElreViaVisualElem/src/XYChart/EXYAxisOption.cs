namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// An XY chart axis's display options; an axis holds them ORed together in its Options.
	/// </summary>
	[System.Flags]
	public enum EXYAxisOption
	{
		EXY_AXIS_OPT_NUMBER_DISABLE = 1,
		EXY_AXIS_OPT_MIN_NUMBER_DISABLE = 2,
		EXY_AXIS_OPT_MAX_NUMBER_DISABLE = 4,
		EXY_AXIS_OPT_MIDDLE_NUMBER_DISABLE = 8,
		EXY_AXIS_OPT_OVER_NUMBER_ENABLE = 16,
		EXY_AXIS_OPT_AXIS_DISABLE = 32,
		EXY_AXIS_OPT_X_AXIS_EXTRA_SPACE_DISABLE = 64,
		EXY_AXIS_OPT_ORIG_AXES_OVERLAP_DISABLE = 128
	}
}
