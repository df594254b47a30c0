namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>The members of a visual element, in their order.</summary>
	public interface IVisualElemMemberList : System.Collections.IEnumerable
	{
		int Count { get; }

		IVisualElemMember this[int iIndex] { get; }

		/// <summary>Takes the member out of the list.</summary>
		void Remove(IVisualElemMember member);
	}
}
