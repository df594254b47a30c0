using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A web visualisation below a visualisation manager. Written from its callers: a client web visualisation runs
    /// in the browser from the downloaded visualisation files; the other kind (a target web visualisation) is run by
    /// the application's own visualisation code, which it requires downloaded.
    /// </summary>
    internal class WebVisuClientInfo : ClientInfoBase
    {
        internal WebVisuClientInfo(IMetaObjectStub client, IWebVisualizationObject webVisu)
            : base(client)
        {
            ViewSettings = webVisu.ViewSettings;
            IVisualizationClientObject clientObject = webVisu as IVisualizationClientObject;
            ClientWebVisu = clientObject != null && !clientObject.RequiresDownloadedVisualization;
        }

        internal IWebVisualizationViewSettings ViewSettings { get; private set; }

        internal bool ClientWebVisu { get; private set; }

        internal override string StartVisu
        {
            get { return ViewSettings.StartVisu; }
        }
    }
}
