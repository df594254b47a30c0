namespace PELTELOR.ElreVia.VisualObject
{
    public interface IWebVisualizationViewSettings2 : IWebVisualizationViewSettings
    {
    }

    public interface IWebVisualizationViewSettings3 : IWebVisualizationViewSettings2
    {
        eDefaultInputSetting ClientOperationType { get; }
    }

    public interface IWebVisualizationViewSettings4 : IWebVisualizationViewSettings3
    {
        bool ScaleTypeIsotropic { get; }
    }

    public interface IWebVisualizationViewSettings5 : IWebVisualizationViewSettings4
    {
        /// <summary>Whether the client's page is the application's main start page (one per application).</summary>
        bool MainStartHtm { get; set; }
    }
}
