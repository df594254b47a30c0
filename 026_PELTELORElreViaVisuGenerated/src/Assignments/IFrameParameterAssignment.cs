namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// One parameter of a frame or dialog to be visualised and the value it is given.
	/// </summary>
	public interface IFrameParameterAssignment
	{
		/// <summary>The name of the parameter.</summary>
		string Parameter { get; }

		/// <summary>The value given.</summary>
		string Value { get; }
	}
}
