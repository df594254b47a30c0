namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	/// <summary>
	/// The XY chart's grid.
	/// </summary>
	public enum EGridTypes
	{
		GRDNoGrid,
		GRDLarge,
		GRDNarrow,
		GRDDotLarge,
		GRDDotNarrow
	}
}
