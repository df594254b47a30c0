// Stand-in for the host platform: the property of an image pool object.
namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolObjectProperty
    {
        /// <summary>Whether only the images a visualisation uses go to the device.</summary>
        bool DownloadOnlyUsedImages { get; }
    }
}
