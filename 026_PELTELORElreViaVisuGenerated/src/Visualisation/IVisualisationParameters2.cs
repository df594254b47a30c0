namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// The parameter list of a visualisation referenced in a frame or opened as a dialog.
	/// </summary>
	public interface IVisualisationParameters2
	{
		/// <summary>The assignments of the parameters; may be null.</summary>
		IFrameParameterAssignment[] Assignments { get; }
	}
}
