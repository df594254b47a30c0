using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Helpers of the visualisation object and its code generation.
	/// </summary>
	internal static class Utilities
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
	}
}
