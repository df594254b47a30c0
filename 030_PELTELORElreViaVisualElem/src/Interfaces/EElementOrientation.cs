namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>Written from its callers (the trend wizard): how an element such as the time selector lays out its parts.</summary>
    public enum EElementOrientation
    {
        Horizontal,
        Vertical,
    }
}
