namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of a rectangular element with a centre point.</summary>
    public interface IRectangularElementCreator : ISimpleRectangularElementCreator
    {
        System.Drawing.Point Center { get; set; }
    }
}
