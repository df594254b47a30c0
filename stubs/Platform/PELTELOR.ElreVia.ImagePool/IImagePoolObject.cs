// Stand-in for the host platform: an image pool object, its images by id and by index.
using System.Drawing;

namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolObject
    {
        Image GetImageFromID(string stId);

        /// <summary>The image pool's object.</summary>
        PELTELOR.ElreVia.Core.Objects.IMetaObject MetaObject { get; }

        /// <summary>Whether the pool holds an image of that id, and its index there.</summary>
        bool ContainsID(string stId, ref int iIndex);

        /// <summary>The number of images in the pool.</summary>
        int Count { get; }

        IImagePoolItem GetImagePoolItem(int nIndex);

        /// <summary>The image at the index (as GetImagePoolItem gives it).</summary>
        IImagePoolItem this[int nIndex] { get; }

        /// <summary>The image of that id; null where the pool holds none.</summary>
        IImagePoolItem GetImagePoolItemFromID(string stId);
    }

    /// <summary>The project's global image pool.</summary>
    public interface IGlobalImagePoolObject : IImagePoolObject
    {
        /// <summary>Adds the image of that file or id as a pool item; null where it cannot be added.</summary>
        IImagePoolItem AddImagePoolItem(string stImage);
    }

    /// <summary>An image of an image pool.</summary>
    public interface IImagePoolItem
    {
        string ID { get; }

        /// <summary>The file (or the library's image) the image comes from.</summary>
        string FileID { get; }

        /// <summary>The image, or null while it is not loaded.</summary>
        Image Image { get; }
    }
}
