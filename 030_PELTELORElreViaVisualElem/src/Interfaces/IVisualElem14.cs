using System.Collections;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>An element with user-management access rights: which user groups may see it or operate it.</summary>
	public interface IVisualElem14 : IVisualElem8
	{
		/// <summary>The element's access rights (IVisuAccessRightInfo), one per user group with a restricted right.</summary>
		ArrayList UserMgmtAccesRights { get; }
	}
}
