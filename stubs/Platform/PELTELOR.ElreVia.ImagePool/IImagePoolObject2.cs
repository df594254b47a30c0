// Stand-in for the host platform: an image pool whose images are set from files: an image under its id, and
// all of them taken out.
namespace PELTELOR.ElreVia.ImagePool
{
    public interface IImagePoolObject2 : IImagePoolObject
    {
        /// <summary>Adds the image of the file under the id; it stays unloaded where the file is none the system reads.</summary>
        IImagePoolItem AddImagePoolItem(string stId, string stFile);

        /// <summary>Takes all images out.</summary>
        void Clear();
    }
}
