namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The settings of a web visualization client.</summary>
    public interface IWebVisualizationViewSettings
    {
        /// <summary>The name of the visualization the client starts with.</summary>
        string StartVisu { get; }

        /// <summary>The size of the client's window.</summary>
        System.Drawing.Size ClientSize { get; }
    }
}
