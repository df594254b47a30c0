using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.Assignments;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement.TypeNode
{
	/// <summary>
	/// The collector of an element's initialize assignments only (026's InitializeAssignmentsCollector runs it),
	/// written from its callers: no file holds its source. Values that would be watched are left out.
	/// </summary>
	public class TypeNodeCollectorInitOnly : TypeNodeCollector
	{
		public TypeNodeCollectorInitOnly(IVisualisationFactoryCreateArguments createArguments)
		{
			Initialize(createArguments, null);
		}

		protected override bool IsCollectingInitAssignmentsOnly()
		{
			return true;
		}
	}

	/// <summary>
	/// The collector 032's visualisation checks run (its checking context creates it by this GUID), written
	/// from its callers: no file holds its source. It collects as the complete collector does, but the
	/// expressions are only handed to the checks, not watched online: each update assignment holds its
	/// value as it stands.
	/// </summary>
	[TypeGuid("{CDDC583D-C964-4a83-9F3E-F2367251511C}")]
	public class TypeNodeCollectorChecksOnly : TypeNodeCollectorComplete
	{
		protected override void AddUpdateAssignmentIfNecessaryUnchecked(ITypeNode typeNode, long lId, string stCompletePath, object value, long lSourcePosition)
		{
			AddUpdateAssignmentIfNecessary(typeNode, lId, stCompletePath, value, lSourcePosition, null, null);
		}

		protected override void AddUpdateAssignmentIfNecessary(ITypeNode typeNode, long lId, string stCompletePath, object value, long lSourcePosition, object arrayElement, string stKey)
		{
			UpdateAssignment updateAssignment = new UpdateAssignment();
			updateAssignment.Initialize(lId, value, stCompletePath, CreateArguments.VisualizationInstance.VisualizationData, IsExpressionAllowed(typeNode), lSourcePosition, typeNode.Type.Name);
			_updateAssignments.Add(updateAssignment);
		}
	}
}
