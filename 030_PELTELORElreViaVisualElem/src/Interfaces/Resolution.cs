namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The time resolution a trace records its samples in.</summary>
    public enum Resolution
    {
    }
}
