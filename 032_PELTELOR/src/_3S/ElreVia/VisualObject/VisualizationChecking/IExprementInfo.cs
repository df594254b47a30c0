namespace PELTELOR.ElreVia.VisualObject.VisualizationChecking
{
	/// <summary>
	/// Describes a exprement within a visualization script.
	/// </summary>
	internal interface IExprementInfo
	{
		/// <summary>
		/// Position of the exprement.
		/// </summary>
		long Position { get; }

		/// <summary>
		/// Length of the exprement.
		/// </summary>
		short PositionLength { get; }

		/// <summary>
		/// Text which should be executed at runtime.
		/// E.g. If the exprement is a statement it looks like: "TapCount := TapCount + 1"
		/// If the exprement is a condexpr it looks like: "TapCount = 1"
		/// </summary>
		string Exprement { get; }

		/// <summary>
		/// Exprement is a statement.
		/// </summary>
		bool IsStatement { get; }

		/// <summary>
		/// Context for executing the statement/condexpr.
		/// </summary>
		IVisualizationExprementContext ExprementContext { get; }
	}
}
