namespace PELTELOR.ElreVia.VisualObject
{
    public interface ICommonVisualizationClientViewSettings2 : ICommonVisualizationClientViewSettings
    {
        bool AntiAliasing { get; }
    }

    public interface ICommonVisualizationClientViewSettings3 : ICommonVisualizationClientViewSettings2
    {
        /// <summary>The name of the visualization the client starts with, to be set (the refactoring renames it).</summary>
        new string StartVisu { get; set; }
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
