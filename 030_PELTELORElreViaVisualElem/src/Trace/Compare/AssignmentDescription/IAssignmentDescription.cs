namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.AssignmentDescription
{
	/// <summary>
	/// Says which assignment of the trace configuration a diff node stands for; the axis-settings
	/// and trace-variable descriptions add what they need.
	/// </summary>
	internal interface IAssignmentDescription
	{
	}
}
