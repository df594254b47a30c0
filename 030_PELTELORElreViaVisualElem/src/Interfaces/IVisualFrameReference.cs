namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// A frame's reference to one visualization it shows, by the visualization's path.
	/// Written from its callers (the visual editor's frame selection and the element creation from a visualization's toolbox item).
	/// </summary>
	public interface IVisualFrameReference
	{
		/// <summary>The path of the referenced visualization, as a frame stores it.</summary>
		string ReferencedVisualization { get; }
	}
}
