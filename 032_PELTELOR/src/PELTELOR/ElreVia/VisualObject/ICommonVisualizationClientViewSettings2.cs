namespace PELTELOR.ElreVia.VisualObject
{
    public interface ICommonVisualizationClientViewSettings2 : ICommonVisualizationClientViewSettings
    {
        bool AntiAliasing { get; }
    }

    public interface ICommonVisualizationClientViewSettings3 : ICommonVisualizationClientViewSettings2
    {
    }

    public interface ICommonVisualizationClientViewSettings4 : ICommonVisualizationClientViewSettings3
    {
    }

    public interface ICommonVisualizationClientViewSettings5 : ICommonVisualizationClientViewSettings4
    {
        /// <summary>Whether dialogs are scaled like the visualisations when the client fits them to its size.</summary>
        bool UseScalingOptionsForDialogs { get; }
    }
}
