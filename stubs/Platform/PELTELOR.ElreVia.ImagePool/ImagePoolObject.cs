// Stand-in for the host platform: an image pool object of a project, the images it holds in the order they were
// added, each with its id, file id and bitmap.
using System;
using System.Collections.Generic;
using System.Drawing;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.ImagePool
{
    public class ImagePoolObject : IImagePoolObject2, IObject
    {
        private readonly List<ImagePoolItem> _items = new List<ImagePoolItem>();

        public IMetaObject MetaObject { get; set; }

        public int Count => _items.Count;

        public IImagePoolItem GetImagePoolItem(int nIndex) => _items[nIndex];

        public IImagePoolItem this[int nIndex] => GetImagePoolItem(nIndex);

        public Image GetImageFromID(string stId) => _items.Find(item => item.ID == stId)?.Image;

        public ImagePoolItem Add(string stId, string stFileId, Image image)
        {
            ImagePoolItem item = new ImagePoolItem(stId, stFileId, image);
            item.ItemId = _items.Count;
            _items.Add(item);
            return item;
        }

        public bool ContainsID(string stId, ref int iIndex)
        {
            iIndex = _items.FindIndex(item => item.ID == stId);
            return iIndex >= 0;
        }

        public IImagePoolItem AddImagePoolItem(string stId, string stFile)
        {
            Image image = null;
            if (System.IO.File.Exists(stFile))
            {
                try
                {
                    image = Image.FromFile(stFile);
                }
                catch (Exception e) when (e is OutOfMemoryException || e is ArgumentException)
                {
                    // a format the system does not read (e.g. SVG): the item stays unloaded
                }
            }
            return Add(stId, stFile, image);
        }

        public void Clear() => _items.Clear();

        public IImagePoolItem GetImagePoolItemFromID(string stId) => _items.Find(item => item.ID == stId);
    }

    /// <summary>An image of the pool; its image info is the bitmap it holds.</summary>
    public class ImagePoolItem : IImagePoolItem3, IImageInfo
    {
        public ImagePoolItem(string stId, string stFileId, Image image)
        {
            ID = stId;
            FileID = stFileId;
            Image = image;
        }

        public string ID { get; }

        public string FileID { get; }

        public Image Image { get; }

        public IImageInfo ImageInfo => this;

        /// <summary>The stand-in's items hold bitmaps, so an item describes its image itself.</summary>
        public IImageInfo CreateImageInfo() => this;

        public long ItemId { get; internal set; }
    }
}
