// Stand-in for the host platform: an image pool object, its images by id.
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
    }
}
