namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An element that tells whether its position and size are fixed (no variable moves or scales it).
	/// Written from its callers (the static element optimization of the visualisation object).
	/// </summary>
	public interface IVisualElem16 : IVisualElem14
	{
		/// <summary>Whether nothing at runtime changes the element's position or size.</summary>
		bool HasStaticPosition();
	}
}
