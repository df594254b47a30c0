namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element with a fill style.</summary>
    public interface IFilledElementCreator
    {
        VisuEnumBrushStyle FillAttributes { get; set; }
    }
}
