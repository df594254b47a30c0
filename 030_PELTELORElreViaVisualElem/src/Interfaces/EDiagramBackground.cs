namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>When a diagram's background is drawn.</summary>
    public enum EDiagramBackground
    {
        None,
        Yellow,
        WhenNotTriggered
    }
}
