namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element showing an image of the image pools.</summary>
    public interface IBitmapElementCreator
    {
        string BitmapID { get; set; }
    }
}
