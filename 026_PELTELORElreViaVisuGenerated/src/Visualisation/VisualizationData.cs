using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation
{
	/// <summary>The data of a running visualisation: the editor element behind each of its IEC elements.</summary>
	public sealed class VisualizationData : IVisualizationData
	{
		private readonly Dictionary<IVisualElementIEC, IVisualElem> _elements = new Dictionary<IVisualElementIEC, IVisualElem>();

		/// <summary>Records the editor element an IEC element was created for.</summary>
		internal void AddVisualElem(IVisualElementIEC visualElementIEC, IVisualElem visualElem)
		{
			_elements[visualElementIEC] = visualElem;
		}

		public IVisualElem GetVisualElem(IVisualElementIEC visualElementIEC)
		{
			IVisualElem visualElem;
			return _elements.TryGetValue(visualElementIEC, out visualElem) ? visualElem : null;
		}
	}
}
