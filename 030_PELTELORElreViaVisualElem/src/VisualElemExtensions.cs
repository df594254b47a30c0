namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>
	/// Setting an element's members by the attribute of their type node. Written from its caller
	/// (the static element optimization sets "OptimizedBackgroundDrawing" this way).
	/// </summary>
	public static class VisualElemExtensions
	{
		/// <summary>Sets the value of each member of the element whose type node carries the attribute.</summary>
		public static void SetValueByTypeNodeAttribute(this IVisualElem elem, string stAttribute, object value)
		{
			ITypeNodeTree tree = elem.DescriptionTree;
			if (tree == null)
				return;
			foreach (ITypeNode node in tree.FindTypeNodesByAttribute(stAttribute))
			{
				IVisualElemMember member = elem.GetVisualElemMember(node.CompletePath);
				if (member != null)
					member.Value = value;
			}
		}
	}
}
