using System;
using PELTELOR.ElreVia.Core.Refactoring;
using PELTELOR.ElreVia.LanguageModelUtilities;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>Renaming in the texts of input actions.</summary>
	internal static class Utilities
	{
		/// <summary>
		/// Renames the reference the cross-reference node finds in an input action's expression: the old name at
		/// the node's offset in the text becomes the new name. Only where the text there is the old name (case
		/// aside), so a stale position changes nothing.
		/// </summary>
		internal static string Replace(string stText, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node, out bool bSuccess)
		{
			bSuccess = false;
			if (string.IsNullOrEmpty(stText))
				return stText;
			int nOffset = node.PositionOffset;
			string stOld = renameOperation.OldName;
			if (nOffset < 0 || nOffset + stOld.Length > stText.Length
				|| string.Compare(stText, nOffset, stOld, 0, stOld.Length, StringComparison.OrdinalIgnoreCase) != 0)
				return stText;
			bSuccess = true;
			return stText.Remove(nOffset, stOld.Length).Insert(nOffset, renameOperation.NewName);
		}

		/// <summary>
		/// Renames a visualisation an input action names: the name, alone or after its application
		/// ("App.Visu"), becomes the new name when it is the renamed one (case aside).
		/// </summary>
		internal static string RenameReferencedVisualization(string stVisu, IRefactoringRenameOperation renameOperation, ICrossReferenceNode node, out bool bSuccess)
		{
			bSuccess = false;
			if (string.IsNullOrEmpty(stVisu))
				return stVisu;
			int nDot = stVisu.LastIndexOf('.');
			if (!string.Equals(stVisu.Substring(nDot + 1), renameOperation.OldName, StringComparison.OrdinalIgnoreCase))
				return stVisu;
			bSuccess = true;
			return stVisu.Substring(0, nDot + 1) + renameOperation.NewName;
		}

		/// <summary>The nodes of the tree that carry the attribute.</summary>
		internal static ITypeNode[] FindTypeNodesByAttribute(ITypeNodeTree tree, string stAttribute)
		{
			return tree.FindTypeNodesByAttribute(stAttribute);
		}

		/// <summary>The nodes of the tree that carry the attribute, found by its older name (as 032's NodeHasOldAttribute
		/// finds it: the flag and the language model version do not narrow it).</summary>
		internal static ITypeNode[] FindTypeNodesByCommonAttribute(ITypeNodeTree tree, long lAttribute, uint nLanguageModelVersion, string stAttributeName)
		{
			return FindTypeNodesByAttribute(tree, stAttributeName);
		}

		/// <summary>
		/// The nodes at a dotted path that begins with the node's own name ("m_Arrow.AngleRange" from the node
		/// m_Arrow): each further part names a child of the nodes found so far.
		/// </summary>
		internal static ITypeNode[] FindTypeNodesByPath(ITypeNode node, string stPath)
		{
			string[] parts = stPath.Split('.');
			System.Collections.Generic.List<ITypeNode> found = new System.Collections.Generic.List<ITypeNode>();
			if (node.Name == parts[0])
				found.Add(node);
			for (int i = 1; i < parts.Length; i++)
			{
				System.Collections.Generic.List<ITypeNode> next = new System.Collections.Generic.List<ITypeNode>();
				foreach (ITypeNode parent in found)
				{
					for (int j = 0; j < parent.ChildCount; j++)
					{
						ITypeNode child = parent.GetChild(j);
						if (child != null && child.Name == parts[i])
							next.Add(child);
					}
				}
				found = next;
			}
			return found.ToArray();
		}

		/// <summary>The color a property view color stands for: its named color's color, else its plain color.</summary>
		internal static System.Drawing.Color GetColorOrNamedColor(PELTELOR.ElreVia.PropertyView.ColorOrNamedColor color)
		{
			if (color.NamedColor != null)
				return PELTELOR.ElreVia.Controls.Controls.NamedColorHelper.GetColor(color.NamedColor);
			return color.Color.Value;
		}

		/// <summary>The application the object lies below, or Guid.Empty.</summary>
		internal static Guid GetApplicationGuid(int nProjectHandle, Guid objectGuid)
		{
			if (nProjectHandle < 0 || objectGuid == Guid.Empty)
				return Guid.Empty;
			return PELTELOR.ElreVia.VisualObject.Common.GetApplicationGuid(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid));
		}

		/// <summary>The objects of the type that lie below the application.</summary>
		internal static PELTELOR.ElreVia.Core.Objects.IMetaObjectStub[] FindApplicationObjectsByType(int nProjectHandle, Type type, Guid gdApplication)
		{
			System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub> found = new System.Collections.Generic.List<PELTELOR.ElreVia.Core.Objects.IMetaObjectStub>();
			foreach (PELTELOR.ElreVia.Core.Objects.IMetaObject mo in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
			{
				PELTELOR.ElreVia.Core.Objects.IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, mo.ObjectGuid);
				if (type.IsAssignableFrom(stub.ObjectType) && PELTELOR.ElreVia.VisualObject.Common.GetApplicationGuid(stub) == gdApplication)
					found.Add(stub);
			}
			return found.ToArray();
		}
	
		/// <summary>A new property view node showing an item of the name, description, category, access and type (the
		/// hotkey property helper builds the element's hotkey nodes with it).</summary>
		internal static PELTELOR.ElreVia.PropertyView.IPropertyViewNode CreatePropertyViewNode(string stName, string stDescription, string stCategory,
			PELTELOR.ElreVia.PropertyView.PropertyViewAccess access, PELTELOR.ElreVia.PropertyView.PropertyViewType type)
		{
			return CreatePropertyViewNode(stName, stDescription, stCategory, access, type, null, null);
		}

		/// <summary>As above, the item showing the value and keeping the tag (the handler of its change).</summary>
		internal static PELTELOR.ElreVia.PropertyView.IPropertyViewNode CreatePropertyViewNode(string stName, string stDescription, string stCategory,
			PELTELOR.ElreVia.PropertyView.PropertyViewAccess access, PELTELOR.ElreVia.PropertyView.PropertyViewType type, object value, object tag)
		{
			PELTELOR.ElreVia.PropertyView.PropertyViewItem item = new PELTELOR.ElreVia.PropertyView.PropertyViewItem();
			item.Name = stName;
			item.Description = stDescription;
			item.Category = stCategory;
			item.Access = access;
			item.Type = type;
			item.DataObject = value;
			item.Tag = tag;
			PELTELOR.ElreVia.PropertyView.PropertyViewNode node = new PELTELOR.ElreVia.PropertyView.PropertyViewNode();
			node.Item = item;
			return node;
		}
	}
}
