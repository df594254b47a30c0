namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A diagram whose background color may be an entry of the visualisation's style.</summary>
    public interface IDiagramSettings3 : IDiagramSettings2
    {
        INamedStyleColor BgStyleColor { get; }
    }
}
