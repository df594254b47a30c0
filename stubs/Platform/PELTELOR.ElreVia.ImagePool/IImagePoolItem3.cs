// Stand-in for the host platform: an image pool item that describes its image (a bitmap, or a vector image drawn at
// its own size).
using System.Drawing;

namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolItem3 : IImagePoolItem
    {
        IImageInfo ImageInfo { get; }

        /// <summary>A new description of the item's image (one of a vector image is to be disposed).</summary>
        IImageInfo CreateImageInfo();

        /// <summary>The item's number in its pool (given in the order the items were added).</summary>
        long ItemId { get; }
    }

    public interface IImageInfo
    {
        Image Image { get; }
    }

    public interface IImageInfoVectorBased : IImageInfo, System.IDisposable
    {
        /// <summary>A new bitmap of the vector image at its own size.</summary>
        Image RenderIntriniscSize();

        /// <summary>A new bitmap of the vector image at the size, its ratio kept or spread.</summary>
        Image RenderImage(Size size, ImageScalingMode mode);
    }

    public enum ImageScalingMode
    {
        PreserveRatio,
        Spread
    }
}
