// Stand-in for the host platform: an image of the image pool as the paint commands hand it on.
namespace PELTELOR.ElreVia.VisualPaintCommands
{
    public class ImageWrapper
    {
    }

    public class RasterImageWrapper : ImageWrapper
    {
    }
}
