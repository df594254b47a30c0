namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>One user group's right on an element: the group (by id, -1 while only its name is known) and the right.</summary>
	public interface IVisuAccessRightInfo
	{
		int GroupId { get; set; }

		string GroupName { get; }

		VisuAccessRightType AccessRight { get; }
	}
}
