using System.Collections.Generic;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// A nested element (one that holds other elements) and its children: the array of interfaces
	/// the generated code fills with the children, and the children's places in the nested
	/// element's children list.
	/// </summary>
	internal class NestedElementChildInfo
	{
		public NestedElementChildInfo(IVisualElem5 nestedElem, IVisualElem[] childElems, string stInterfaceArrayName,
			string stChildrenStructVarName, ICodegenerationObjectFactory factory)
		{
			NestedElement = nestedElem;
			InterfaceArrayName = stInterfaceArrayName;
			// The children stand in the nested element's children list in their order.
			List<string> names = new List<string>(childElems.Length);
			for (int i = 0; i < childElems.Length; i++)
			{
				names.Add(string.Format("{0}[{1}]", stChildrenStructVarName, i));
			}
			ChildInstanceNames = names;
		}

		public IVisualElem5 NestedElement { get; private set; }

		/// <summary>The variable of the interface array that holds the children.</summary>
		public string InterfaceArrayName { get; private set; }

		/// <summary>Where each child stands, as a path below the nested element.</summary>
		public IList<string> ChildInstanceNames { get; private set; }
	}
}
