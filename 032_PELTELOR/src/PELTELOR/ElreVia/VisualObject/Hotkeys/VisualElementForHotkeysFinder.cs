using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Visualisation.VisualObject;

namespace PELTELOR.ElreVia.VisualObject.Hotkeys
{
	/// <summary>Finds the element a hotkey names by its id, among all elements (nested ones too) of the visualization.</summary>
	internal class VisualElementForHotkeysFinder
	{
		private readonly IMetaObject _mo;
		private Dictionary<int, IVisualElem> _elemsById;

		internal VisualElementForHotkeysFinder(IMetaObject mo)
		{
			_mo = mo;
		}

		/// <summary>The element with the id, or null where the visualization holds none.</summary>
		internal IVisualElem GetOptionalVisualElement(int nElementId)
		{
			if (_elemsById == null)
			{
				_elemsById = new Dictionary<int, IVisualElem>();
				IVisualObject visu = _mo != null ? _mo.Object as IVisualObject : null;
				if (visu != null && visu.VisualElemList != null)
				{
					foreach (IVisualElem elem in new FlatVisualElementList(visu.VisualElemList).FlatElements)
					{
						IVisualElem6 elem6 = elem as IVisualElem6;
						if (elem6 != null && !_elemsById.ContainsKey(elem6.Id))
							_elemsById.Add(elem6.Id, elem);
					}
				}
			}
			IVisualElem found;
			return _elemsById.TryGetValue(nElementId, out found) ? found : null;
		}
	}
}
