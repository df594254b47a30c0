// Stand-in for the host platform: an image pool item that describes its image (a bitmap, or a vector image drawn at
// its own size).
using System.Drawing;

namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolItem3 : IImagePoolItem
    {
        IImageInfo ImageInfo { get; }
    }

    public interface IImageInfo
    {
        Image Image { get; }
    }

    public interface IImageInfoVectorBased : IImageInfo
    {
        /// <summary>A new bitmap of the vector image at its own size.</summary>
        Image RenderIntriniscSize();
    }
}
