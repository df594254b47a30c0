// Stand-in for the host platform: a service the visualisation plug-ins are handed, which tells the kind of an SVG file.
namespace PELTELOR.ElreVia.ImagePool
{
    public interface ISVGFileInfoCache
    {
        /// <summary>The SVG profile the referenced file keeps to.</summary>
        SVGProfileType DeriveSVGProfileType(PELTELOR.ElreVia.Core.External.IFileReference fileReference);
    }

    /// <summary>The SVG profile of a file: SVG Tiny 1.2, or another one.</summary>
    public enum SVGProfileType
    {
        Other,
        SVGT12
    }
}
