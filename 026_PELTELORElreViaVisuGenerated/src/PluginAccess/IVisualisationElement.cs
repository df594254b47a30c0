using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// An element of a running visualisation: the editor's element, its IEC instance, its position
	/// among the top-level elements and its input configuration.
	/// </summary>
	public interface IVisualisationElement
	{
		IVisualElementIEC VisualElementIEC { get; }

		IVisualElem VisualElem { get; }

		int TopLevelPosition { get; }

		IInputConfiguration InputConfiguration { get; }
	}
}
