namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element that shows times in a resolution.</summary>
    public interface ITimeResolutionElementCreator
    {
        VisuEnumResolution Resolution { get; set; }
    }
}
