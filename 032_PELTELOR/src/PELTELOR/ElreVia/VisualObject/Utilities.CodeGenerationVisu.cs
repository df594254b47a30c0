using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
	// Written from its caller, the visualisation's initialisation code (CodeGenerationVisu), which
	// keeps an element's static centre (m_StaticCenter) in the generated code only where the element
	// needs it: where its absolute animation scales or rotates it, which happens about that centre.
	internal static partial class Utilities
	{
		private static readonly string[] s_stCenteredAnimations = { "ScaleBy", "RotateBy", "RotateInteriorBy" };

		/// <summary>Whether the element's description tree sets a scaling or rotation of the element (a value that is not empty).</summary>
		public static bool NeedsCenter(ITypeNodeTree tree)
		{
			if (tree == null || tree.TypeNodes == null)
				return false;
			foreach (ITypeNode node in tree.TypeNodes)
			{
				if (NeedsCenter(node))
					return true;
			}
			return false;
		}

		private static bool NeedsCenter(ITypeNode node)
		{
			if (node is IBasicTypeNode && node.Value != null && node.Value.ToString().Length > 0
				&& System.Array.IndexOf(s_stCenteredAnimations, node.Name) >= 0)
				return true;
			for (int i = 0; i < node.ChildCount; i++)
			{
				if (NeedsCenter(node.GetChild(i)))
					return true;
			}
			return false;
		}
	}
}
