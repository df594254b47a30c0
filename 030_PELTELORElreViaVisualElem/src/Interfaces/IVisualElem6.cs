namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>A visual element with its number in the visualisation, by which hotkeys name it.</summary>
	public interface IVisualElem6 : IVisualElem5
	{
		int Id { get; }
	}
}
