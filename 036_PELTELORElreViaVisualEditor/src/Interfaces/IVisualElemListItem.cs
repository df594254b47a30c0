namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// What the element list shows of one element: its id, name, position and type. Written from its callers (the visual
	/// editor fills it for each element and reads back the id, name and position the user edited in the list).
	/// </summary>
	public interface IVisualElemListItem
	{
		/// <summary>The element's id in the visualisation.</summary>
		int Id { get; set; }

		/// <summary>The element's instance name.</summary>
		string Name { get; set; }

		/// <summary>The element's rectangle.</summary>
		System.Drawing.Rectangle Position { get; set; }

		/// <summary>The element's type as the toolbox names it.</summary>
		string Type { get; set; }
	}
}
