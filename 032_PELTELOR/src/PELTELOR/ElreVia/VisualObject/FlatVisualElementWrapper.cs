using System.Collections;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The elements of a visualisation with the nested ones, flattened (nested elements before the
	/// element holding them), as the static element optimizer gets it by its TypeGuid. Written from its
	/// callers (the static element optimizer); the flattening is FlatVisualElementList's.
	/// </summary>
	[TypeGuid("{E9944537-8140-42d4-AEA4-CE359EE646D6}")]
	public class FlatVisualElementWrapper : IFlatVisualElementList, IEnumerable<IVisualElem>
	{
		private readonly List<IVisualElem> _elements = new List<IVisualElem>();

		public void Initialize(IVisualElemList elements)
		{
			_elements.Clear();
			_elements.AddRange(new FlatVisualElementList(elements).FlatElements);
		}

		public IEnumerator<IVisualElem> GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
