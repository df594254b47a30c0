namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A diagram that may be drawn on its background color.</summary>
    public interface IDiagramSettings2 : IDiagramSettings
    {
        bool UseBgColor { get; set; }
    }
}
