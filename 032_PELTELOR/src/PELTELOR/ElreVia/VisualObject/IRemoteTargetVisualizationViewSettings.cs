namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The settings of a remote target visualization client. Written from its callers (the cross reference
    /// provider).
    /// </summary>
    public interface IRemoteTargetVisualizationViewSettings
    {
        /// <summary>The name of the visualization the client starts with.</summary>
        string StartVisu { get; set; }
    }
}
