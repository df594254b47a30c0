using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The web visualisation below a visualisation manager: a client a browser shows, from the visualisation code the
    /// application runs (so it needs that code downloaded), with its settings. Written from its callers (the project
    /// event watcher, the start visualisation's rename, the manager's clients and download).
    /// </summary>
    [StorageVersion("3.3.0.0")]
    public class WebVisualizationObject : GenericObject2, IWebVisualizationObject, IVisualizationClientObject, IVisualizationClientObject2
    {
        [DefaultSerialization("ViewSettings"), StorageVersion("3.3.0.0"), DefaultDuplication(DuplicationMethod.Deep)]
        private WebVisualizationViewSettings _viewSettings = new WebVisualizationViewSettings();

        public IMetaObject MetaObject { get; set; }

        public WebVisualizationViewSettings ViewSettings
        {
            get { return _viewSettings; }
        }

        IWebVisualizationViewSettings IWebVisualizationObject.ViewSettings
        {
            get { return _viewSettings; }
        }

        public ICommonVisualizationClientViewSettings CommonViewSettings
        {
            get { return _viewSettings; }
        }

        public bool RequiresDownloadedVisualization
        {
            get { return true; }
        }
    }
}
