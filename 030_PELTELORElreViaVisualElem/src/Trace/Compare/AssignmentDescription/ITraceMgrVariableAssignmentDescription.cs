/*
 * Assignment description for a trace variable, located by its index.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription
{
	internal interface ITraceMgrVariableAssignmentDescription : IAssignmentDescription
	{
		int Index { get; }
	}
}
