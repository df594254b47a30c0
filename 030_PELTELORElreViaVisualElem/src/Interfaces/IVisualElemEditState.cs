namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// The editing state an element holds in the editor, beside its stored members; the editor carries it over from the
	/// element it read to the same element (by Identification) of the object it modifies (written from that caller).
	/// </summary>
	public interface IVisualElemEditState
	{
	}
}
