namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Fixed source positions of the visualisation manager's messages; the manager's GetContentString gives the text
    /// at each. Written from its callers.
    /// </summary>
    public enum VisuMessagesPos
    {
        /// <summary>The message that the start visualisation does not exist.</summary>
        VisuManagerStartVisuExists = 1
    }
}
