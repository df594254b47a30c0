namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// An element list item that also shows the image of the element's type, its place in the list and whether user
	/// groups have limited rights on it. Written from its callers (the visual editor's element list nodes).
	/// </summary>
	public interface IVisualElemListItem2 : IVisualElemListItem
	{
		/// <summary>The element's place among the elements of its parent.</summary>
		int Index { get; set; }

		/// <summary>The small image of the element's type, or null.</summary>
		System.Drawing.Image Image { get; set; }

		/// <summary>Whether some user group may not see or operate the element.</summary>
		bool LimitedAccessRights { get; set; }
	}
}
