namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element that may clip its content and show a frame.</summary>
    public interface IClippingElementCreator
    {
        bool Clipping { get; set; }

        bool ShowFrame { get; set; }
    }
}
