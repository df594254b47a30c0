namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// An input action of the visualisation's user management (login, logout, user and password
	/// dialogs). Written from its caller (the visualisation collector, which then needs the user
	/// management dialogs).
	/// </summary>
	public interface IInputActionVisuUserMgmt
	{
	}
}
