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
			ChildrenStructureVarName = stChildrenStructVarName;
			ChildrenElemIdsVarName = stInterfaceArrayName + "_ElemIds";
			VisuBlobElemIdInitialization_Base blobInitElemIds = factory.CreateBlobElemIdInit(ChildrenElemIdsVarName);
			VisuBlobElemIdInitialization elemIds = blobInitElemIds as VisuBlobElemIdInitialization;
			if (elemIds != null)
			{
				foreach (IVisualElem child in childElems)
				{
					IVisualElem6 child6 = child as IVisualElem6;
					if (child6 != null)
						elemIds.AddElemId(child6.Id);
				}
			}
			BlobInitElemIds = blobInitElemIds;
		}

		/// <summary>The member of the nested element that holds the children's structure.</summary>
		public string ChildrenStructureVarName { get; private set; }

		/// <summary>The variable of the children's element ids.</summary>
		public string ChildrenElemIdsVarName { get; private set; }

		/// <summary>The children's element ids, as the factory made them.</summary>
		public VisuBlobElemIdInitialization_Base BlobInitElemIds { get; private set; }

		public IVisualElem5 NestedElement { get; private set; }

		/// <summary>The variable of the interface array that holds the children.</summary>
		public string InterfaceArrayName { get; private set; }

		/// <summary>Where each child stands, as a path below the nested element.</summary>
		public IList<string> ChildInstanceNames { get; private set; }
	}
}
