namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The places in the visualisation manager's generated code that a source position of the manager
    /// (VisuManagerGeneralPosition) can point at. Written from its callers.
    /// </summary>
    public enum VisuMgrGeneralPositions : ushort
    {
        /// <summary>The check that the visualisation's libraries support its style, where the visualisation gets ready.</summary>
        EventtaskConstructorVisuReady = 16
    }
}
