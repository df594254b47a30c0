namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>The steps of painting an element that the element does itself.</summary>
	[System.Flags]
	public enum SpecialPaintMode
	{
		Noop = 0,
		BeforeElement = 1,
		ExecutePcs = 2,
		AfterElement = 4
	}
}
