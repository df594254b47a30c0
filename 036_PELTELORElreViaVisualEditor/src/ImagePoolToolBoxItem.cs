using PELTELOR.ElreVia.ImagePool;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the element creator of a toolbox item): the toolbox item of an image
    /// of an image pool; the element made from it shows the image (by its qualified id) in its size.
    /// </summary>
    internal class ImagePoolToolBoxItem : VisualElemToolBoxItem
    {
        internal ImagePoolToolBoxItem(IVisualElementIdentification imageElement, IImagePoolItem item, string stQualifiedItemId)
            : base(imageElement)
        {
            Item = item;
            QualifiedItemId = stQualifiedItemId;
        }

        internal IImagePoolItem Item { get; }

        /// <summary>The image's id with its pool, as an element names the image.</summary>
        internal string QualifiedItemId { get; }
    }
}
