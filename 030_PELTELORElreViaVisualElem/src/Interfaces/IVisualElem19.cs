namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element whose type nodes may belong to elements it holds. Written from its callers (026's
	/// TypeNodeCollectorComplete, 032's table initialization), which take that element's input configuration.
	/// </summary>
	public interface IVisualElem19 : IVisualElem
	{
		/// <summary>The element the type node belongs to.</summary>
		IVisualElem GetOwningElement(ITypeNode node);
	}
}
