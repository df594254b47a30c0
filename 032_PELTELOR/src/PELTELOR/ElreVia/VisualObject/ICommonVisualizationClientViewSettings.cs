namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The settings every kind of visualization client has.</summary>
    public interface ICommonVisualizationClientViewSettings
    {
        /// <summary>The name of the visualization the client starts with.</summary>
        string StartVisu { get; }
    }
}
