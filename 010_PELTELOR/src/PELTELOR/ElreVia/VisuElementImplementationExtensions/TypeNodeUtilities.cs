using System;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.VisuInterfaceExtensions;
using PELTELOR.ElreVia.VisuElementImplementationExtensions;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.VisuGenerated;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	internal static class TypeNodeUtilities
	{
		// <summary>
		// Returns the root node of the Columns type tree.
		// </summary>
		internal static ITypeNode GetColumnsNode(IVisualElem visualElem, out bool bSuccess)
		{
			// The "as" cast yields null when the member value is not an ITypeNode, which also
			// makes bSuccess false.
			ITypeNode columnsNode = visualElem.GetVisualElemMember("Columns").Value as ITypeNode;

			// The Columns type tree must contain exactly two nodes.It might be the case that the 
			// Variant of TableComplexElement stored in the visualization attribute is a legacy type 
			// created with a previous version of the element. In this case we will fail as we cannot 
			// accept data from those legacy types.
			if ((columnsNode != null) && (columnsNode.ChildCount != 2))
			{
				columnsNode = null;
			}
			bSuccess = (columnsNode != null);
			return columnsNode;
		}

		// <summary>
		// Returns the CRC id of the second node in the Columns type tree.
		// </summary>
		internal static long GetCountColumnsNodeCRCIdNumber(ITypeNode columnsNode, IVisualElem visualElem)
		{
			// The first node in the Columns type tree is the root node of the column type tree. The second node is an Int which contains
			// the number of columns in the Variant.
			return columnsNode.GetChild(1).CRCIdNumber;
		}

		// <summary>
		// Returns the root node of the Column type tree.
		// </summary>
		internal static ITypeNode GetColumnRootNode(ITypeNode columnsNode)
		{
			return columnsNode.GetChild(0);
		}

		// <summary>
		// Returns the FirstRowIndex (compatibilty method).
		// </summary>
		internal static void GetFirstRowIndex(
			ITableComplexElementDelegate tableComplexElementDelegate,
			IVisualElem visualElem,
			out int iFirstRowIndex,
			out long lCrcID)
		{
			// When FirstRowIndex cannot be read, the delegate is asked for 0 as the default.
			iFirstRowIndex = tableComplexElementDelegate.GetVisualElemMemberIntValue("FirstRowIndex", 0);
			lCrcID = tableComplexElementDelegate.CalculateCRCId("m_iFirstRowIndex");			
		}

		// <summary>
		// Returns true, if the template of the given column is selected.
		// </summary>
		internal static bool IsTemplateSelected(
			IVisualElem visualElem,
			int iColIndex)
		{
			// Get UseTemplate from the Columns.Column.[x] Struct directly. Do not use the ColumnsNode which is 
			// readonly and must not be modified
			IVisualElemMember useTemplate = visualElem.GetVisualElemMember("Columns.Column.[" + iColIndex + "].UseTemplate");
			// A missing or non-boolean UseTemplate value counts as not selected.
			return useTemplate.Value is bool && (bool)useTemplate.Value;
		}

		// <summary>
		// Gets the assignments for the initialization of a visualisation element.
		// </summary>
		internal static void CollectAssignments(
            ITypeNode columnRootNode,
            IVisualElem visualElem,
			int iColIndex,
			out IAssignment[] initializeAssignments,
			out IUpdateAssignment[] updateAssignments,
			IComplexElementCallInitializeParameters initParams,
			ITableComplexElementDelegate tableComplexElementDelegate)
		{
			// iColIndex must be a valid child index of the column root node.
			ITypeNode columnTypeNode = columnRootNode.GetChild(iColIndex);

			// Either use the column template or the ColumnTemplate of the TableComplexElement itself
			ITypeNode templateTypeNode = tableComplexElementDelegate.GetTemplateNode(columnTypeNode);

			// Both out arrays come from the collector, and the template node chosen by the
			// delegate is what is collected, not the column node.
			initParams.TypeNodeCollector.CollectAssignments(templateTypeNode, initParams.TopLevelPosition,
				out initializeAssignments, out updateAssignments);
		}

		// <summary>
		// To make sure that every IVisualisationElement accesses the correct CRCId, the CRCId of
		// the template assignments is adjusted here mannually.
		// </summary>
		internal static void AdjustCRCId(
			IAssignment[] assignments,
            int iSelColIndex,
			ITableComplexElementDelegate tableComplexElementDelegate)
		{
			// The trailing dot is part of the prefix, so the relative path starts after
			// "Template." and is recalculated against the element itself; for column 3 the prefix
			// is 21 characters long.
			string sTemplatePath = "Columns.Column.[" + iSelColIndex + "].Template.";
			int iIndex = sTemplatePath.Length;
			string sRelativePath = null;
			// A null array leaves nothing to adjust; the assignments are changed in place.
			if (assignments != null)
			{
				for (int i = 0; i < assignments.Length; i++)
				{
					// Assignments whose path lies outside the selected column's template keep
					// their existing Id.
					if (assignments[i].CompletePath.StartsWith(sTemplatePath))
					{
						sRelativePath = assignments[i].CompletePath.Substring(iIndex);
						assignments[i].Id = tableComplexElementDelegate.CalculateCRCId(sRelativePath);
					}
				}
			}
		}

		// <summary>
		// Returns true, if assignment is a text variable
		// </summary>
		internal static bool IsTextVariable(
			IAssignment assignment)
		{
			// The match is on the path suffix only, so any member ending in "pVarText" counts.
			return assignment.CompletePath.EndsWith("pVarText");
		}

	}

}
