using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>The description trees of the elements code generation goes through, each read once, by element identification.</summary>
	internal class DescriptionTreeCache
	{
		private readonly Dictionary<Guid, IVisualElem> _elems = new Dictionary<Guid, IVisualElem>();
		private readonly Dictionary<Guid, ITypeNodeTree> _trees = new Dictionary<Guid, ITypeNodeTree>();

		/// <summary>The cache of the element and the elements nested in it.</summary>
		internal DescriptionTreeCache(IVisualElem elem)
		{
			Add(elem);
		}

		private void Add(IVisualElem elem)
		{
			if (elem == null)
				return;
			_elems[elem.Identification] = elem;
			IVisualElem5 elem5 = elem as IVisualElem5;
			if (elem5 != null && elem5.NestedElements != null)
				foreach (IVisualElem nested in elem5.NestedElements)
					Add(nested);
		}

		/// <summary>The description tree of the element, or null for an element the cache does not hold.</summary>
		internal ITypeNodeTree GetTypeNodeTree(Guid elemId)
		{
			ITypeNodeTree tree;
			if (!_trees.TryGetValue(elemId, out tree))
			{
				IVisualElem elem;
				tree = _elems.TryGetValue(elemId, out elem) ? elem.DescriptionTree : null;
				_trees[elemId] = tree;
			}
			return tree;
		}

		/// <summary>The cache of all elements of a visualisation, nested ones included (its flat list).</summary>
		internal DescriptionTreeCache(PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject.FlatVisualElementList elements)
		{
			foreach (PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject.FlatVisualElementEntry entry in elements)
				Add(entry.Element);
		}
	}
}
