namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>A visualisation's background whose colour may be a named colour of the style.</summary>
	public interface IBackgroundSettings2 : IBackgroundSettings
	{
		/// <summary>The named colour (as the style helpers hold it), or null for the plain colour.</summary>
		object NamedBackgroundColor { get; set; }

		/// <summary>Whether the background is filled with the gradient.</summary>
		bool UseBackgroundGradient { get; set; }

		/// <summary>The background's gradient (as the background editor gives it).</summary>
		object BackgroundGradient { get; set; }
	}
}
