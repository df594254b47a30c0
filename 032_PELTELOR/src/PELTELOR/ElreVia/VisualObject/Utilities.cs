using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Helpers of the visualisation object and its code generation.
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// The IEC type name of the node, qualified with the namespace the map gives for it; without a
		/// map, or where the map knows no namespace, the plain type name.
		/// </summary>
		public static string GetTypeWithOptionalNamespacePrefix(ITypeNode node, ILocalCodegenTypesMap optTypesMap)
		{
			string stType = node.Type.Name;
			string stPrefix = optTypesMap != null ? optTypesMap.GetNamespacePrefix(stType) : null;
			return string.IsNullOrEmpty(stPrefix) ? stType : stPrefix + "." + stType;
		}

		/// <summary>The nodes of the whole tree that carry the attribute.</summary>
		public static ITypeNode[] FindTypeNodesByAttribute(ITypeNodeTree tree, string stAttribute)
		{
			return tree.FindTypeNodesByAttribute(stAttribute);
		}

		/// <summary>What the visualization is used as, by its visual property; one without the property is a plain visualization.</summary>
		public static VisualUsageType DeriveUsageType(IMetaObject mo)
		{
			bool bDialogIsOpaque;
			return DeriveUsageType(mo, out bDialogIsOpaque);
		}

		/// <summary>
		/// What the visualization is used as, and whether it is shown as an opaque dialog: as set in its properties, and
		/// for a numeric keypad whose opacity was never set, opaque.
		/// </summary>
		public static VisualUsageType DeriveUsageType(IMetaObject mo, out bool bDialogIsOpaque)
		{
			IVisualProperty property = mo != null ? mo.GetProperty(VisualProperty.Guid) as IVisualProperty : null;
			VisualUsageType usage = property != null ? property.UsageType : VisualUsageType.Visu;
			IVisualProperty4 property4 = property as IVisualProperty4;
			bDialogIsOpaque = property4 != null && property4.DialogIsOpaqueIsSet ? property4.DialogIsOpaque : usage == VisualUsageType.NumKeyPad;
			return usage;
		}

		/// <summary>Every use other than a plain visualization is a dialog.</summary>
		public static bool IsDialogVisualization(VisualUsageType usage)
		{
			return usage != VisualUsageType.Visu;
		}

		public static bool IsDialogVisualization(this IMetaObject mo)
		{
			return IsDialogVisualization(DeriveUsageType(mo));
		}

		/// <summary>The warning that no start visualization is set, so the client shows any one of them.</summary>
		public static string NoStartVisuDisplayArbitrary
		{
			get { return Strings.NoStartVisuDisplayArbitrary; }
		}

		/// <summary>The element's input configuration as it stands.</summary>
		public static IInputConfiguration GetInputConfiguration(this IVisualElem elem)
		{
			return elem.InputConfiguration;
		}

		/// <summary>The element's input configuration built from its description tree in the cache, where it can build one.</summary>
		public static IInputConfiguration GetInputConfiguration(this IVisualElem elem, CodeGeneration.DescriptionTreeCache descriptionTrees)
		{
			IVisualElem4 elem4 = elem as IVisualElem4;
			ITypeNodeTree tree = elem4 != null && descriptionTrees != null ? descriptionTrees.GetTypeNodeTree(elem.Identification) : null;
			return tree != null ? elem4.GetInputConfiguration(tree) : elem.InputConfiguration;
		}

		/// <summary>Whether the type node is shown (carries the Visible attribute).</summary>
		public static bool NodeIsVisible(ITypeNode node)
		{
			return node.Attributes.HasAttribute(CodeGeneration.Attributes.Visible);
		}

		/// <summary>Whether the type node's children are shown (it carries the VisibleChildren attribute).</summary>
		public static bool NodeHasVisibleChilds(ITypeNode node)
		{
			return node.Attributes.HasAttribute(CodeGeneration.Attributes.VisibleChilds);
		}

		/// <summary>Whether the type node carries the attribute in its older form, by its name.</summary>
		public static bool NodeHasOldAttribute(ITypeNode node, long lAttribute, string stAttributeName)
		{
			return node.Attributes.HasAttribute(stAttributeName);
		}

		/// <summary>Whether the name is an IEC identifier: a letter or underscore first, then letters, digits and single underscores.</summary>
		public static bool CheckIdentifier(string stName)
		{
			return !string.IsNullOrEmpty(stName) && !stName.Contains("__")
				&& System.Text.RegularExpressions.Regex.IsMatch(stName, "^[A-Za-z_][A-Za-z0-9_]*$");
		}

		/// <summary>The pragma that makes the compiler's messages of the code after it name that object.</summary>
		public static string GetMessageGuidPragma(System.Guid objectGuid)
		{
			return "{messageguid '" + objectGuid + "'}";
		}

		/// <summary>Whether a visualization of that use is registered on its own (every use but one shown only embedded in frames).</summary>
		public static bool IsTopLevelVisualization(IVisualObject visualObject, VisualUsageType usage)
		{
			return usage != VisualUsageType.Embedded;
		}

		/// <summary>Whether the element holds other elements (a group); gives it and its elements.</summary>
		public static bool IsNestedElement(IVisualElem elem, out IVisualElem5 nestedElem, out IVisualElem[] nestedElems)
		{
			nestedElem = elem as IVisualElem5;
			nestedElems = nestedElem != null ? nestedElem.NestedElements : null;
			if (nestedElems == null)
				nestedElem = null;
			return nestedElem != null;
		}

		/// <summary>
		/// Whether the access path starts with a variable of the visualisation's interface (none without
		/// an interface); gives whether that variable is an input.
		/// </summary>
		public static bool IsInterfaceVar(VisualizationInterfaceInfo interfaceInfo, string stPath, out bool bIsInput)
		{
			bIsInput = false;
			if (interfaceInfo == null)
				return false;
			int iEnd = stPath.IndexOfAny(new char[] { '.', '[', '^' });
			string stName = iEnd >= 0 ? stPath.Substring(0, iEnd) : stPath;
			foreach (CodeGeneration.VarInfo vi in interfaceInfo.Variables)
			{
				if (string.Equals(vi.name, stName, System.StringComparison.OrdinalIgnoreCase))
				{
					bIsInput = vi.vartype == PELTELOR.ElreVia.Core.LanguageModel.Operator.VarInput;
					return true;
				}
			}
			return false;
		}

		/// <summary>The elements of the list, in their order.</summary>
		public static IVisualElem[] VisualElemList2Array(IVisualElemList list)
		{
			IVisualElem[] elems = new IVisualElem[list.Count];
			for (int i = 0; i < elems.Length; i++)
				elems[i] = list[i];
			return elems;
		}

		/// <summary>The first node of the tree of that name (IEC names ignore case), or null.</summary>
		public static ITypeNode FindTypeNodeByName(ITypeNodeTree tree, string stName)
		{
			foreach (ITypeNode node in tree.TypeNodes)
			{
				if (string.Equals(node.Name, stName, System.StringComparison.OrdinalIgnoreCase))
					return node;
			}
			return null;
		}

		/// <summary>The application the object stands below, or Guid.Empty.</summary>
		public static System.Guid GetApplicationGuid(int nProjectHandle, System.Guid objectGuid)
		{
			return Common.GetApplicationGuid(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid));
		}

		/// <summary>The project's application where it has exactly one, else Guid.Empty.</summary>
		public static System.Guid GetSingleApplicationGuid(int nProjectHandle)
		{
			System.Collections.Generic.IList<IObject> apps = APEnvironment.ObjectManagerUtilities.GetAllObjects(nProjectHandle, typeof(PELTELOR.ElreVia.ApplicationObject.IApplicationObject));
			return apps.Count == 1 ? apps[0].MetaObject.ObjectGuid : System.Guid.Empty;
		}

		/// <summary>The visualisation manager below the application, or null.</summary>
		public static IVisualManagerObject FindAccordingVisualManager(int nProjectHandle, System.Guid applicationGuid)
		{
			IMetaObject moApp = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, applicationGuid);
			if (moApp == null || moApp.SubObjectGuids == null)
				return null;
			foreach (System.Guid guidSub in moApp.SubObjectGuids)
			{
				IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, guidSub);
				if (mosSub != null && typeof(IVisualManagerObject).IsAssignableFrom(mosSub.ObjectType))
					return APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, guidSub).Object as IVisualManagerObject;
			}
			return null;
		}

		/// <summary>Whether the element takes one entry of the generated element tables: no frame and no group.</summary>
		public static bool IsSingleEntryElement(this IVisualElem elem)
		{
			IVisualElem5 elem5 = elem as IVisualElem5;
			return !elem.IsFrame && (elem5 == null || elem5.NestedElements == null);
		}
	}
}
