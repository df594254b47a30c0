namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A diagram whose background is drawn as its setting says.</summary>
    public interface IDiagramSettings4 : IDiagramSettings
    {
        EDiagramBackground DrawBackground { get; set; }
    }
}
