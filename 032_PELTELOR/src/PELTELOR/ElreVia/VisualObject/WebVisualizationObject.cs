using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The web visualisation client below a visualisation manager: the settings its browser client shows the
	/// visualisations with (written from its caller: the project event watcher, which keeps one main start page
	/// per application).
	/// </summary>
	public class WebVisualizationObject : IWebVisualizationObject, IVisualizationClientObject
	{
		public WebVisualizationObject(IWebVisualizationViewSettings viewSettings)
		{
			ViewSettings = viewSettings;
		}

		public IWebVisualizationViewSettings ViewSettings { get; }

		public IMetaObject MetaObject { get; set; }

		/// <summary>The browser client loads the visualisations from the files downloaded to the device.</summary>
		public bool RequiresDownloadedVisualization
		{
			get { return true; }
		}
	}
}
