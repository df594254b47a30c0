using System.Drawing;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A reference to an image pool item with the size and scaling it is shown at.</summary>
    public interface IObjectInfoWithImageSize : IObjectInfo
    {
        Size Size { get; }

        ScaleType ScaleType { get; }
    }
}
