namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>A visual element of a visualisation.</summary>
	public interface IVisualElem
	{
	}

	/// <summary>A visual element whose members are found by their member id.</summary>
	public interface IVisualElem5 : IVisualElem
	{
		IVisualElemMember GetVisualElemMember(string stMemberId);
	}

	/// <summary>One member of a visual element and its value.</summary>
	public interface IVisualElemMember
	{
		object Value { get; }
	}
}
