using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// One value of an element's member that the runtime sets on the element's IEC instance: the
	/// member's id (its CRC id) and path, and the value.
	/// </summary>
	public interface IAssignment
	{
		long Id { get; set; }

		/// <summary>The dotted path of the member from the element's root.</summary>
		string CompletePath { get; }

		object Value { get; }
	}

	/// <summary>
	/// Written from its caller (032's VisualizationChecker, no file held it): an assignment that also tells where its
	/// value stands in the source and whether the value may be an expression.
	/// </summary>
	public interface IAssignment2 : IAssignment
	{
		long SourcePosition { get; }

		bool ExpressionAllowed { get; }
	}

	/// <summary>An assignment whose value is monitored on the device and updated while it runs.</summary>
	public interface IUpdateAssignment : IAssignment
	{
		void ResumeMonitoring();

		void SuspendMonitoring();
	}

	/// <summary>
	/// Walks the type nodes of an element and yields the assignments that initialize its IEC
	/// instance and those that update it.
	/// </summary>
	public interface ITypeNodeCollector
	{
		void CollectAssignments(ITypeNode typeNode, int iTopLevelPosition, out IAssignment[] initializeAssignments, out IUpdateAssignment[] updateAssignments);
	}
}
