namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element with a rectangle as its position.</summary>
    public interface ISimpleRectangularElementCreator
    {
        System.Drawing.Rectangle Position { get; set; }
    }
}
