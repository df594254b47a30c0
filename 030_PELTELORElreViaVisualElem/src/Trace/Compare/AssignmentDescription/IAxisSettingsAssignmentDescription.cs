/*
 * Assignment description that also tells whether it concerns the time axis.
 */
namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription
{
	internal interface IAxisSettingsAssignmentDescription : IAssignmentDescription
	{
		bool TimeAxis { get; }
	}
}
