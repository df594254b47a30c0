namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The shape of a gradient.
	/// </summary>
	public enum EXYGradientTypes
	{
		GDTEnumLinear,
		GDTEnumRadial,
		GDTEnumAxial
	}
}
