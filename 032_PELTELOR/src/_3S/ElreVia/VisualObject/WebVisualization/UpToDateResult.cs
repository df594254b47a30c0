namespace PELTELOR.ElreVia.VisualObject.WebVisualization
{
	/// <summary>
	/// Result of the active visualization up-to-date check.
	/// </summary>
	internal enum UpToDateResult
	{
		/// <summary>
		/// Active and new visualization are identical.
		/// </summary>
		UpToDate,

		/// <summary>
		/// No previously downloaded visualization has been found.
		/// </summary>
		NotFound,

		/// <summary>
		/// Available visualization is not up-to-date.
		/// </summary>
		UpdateRequired,
	}
}
