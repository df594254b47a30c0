// Stand-in for the host platform: the element repository's utilities for the image ids elements take from the style.
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IStyleElementImageUtilities
    {
        /// <summary>The value an id stands for at first (the value of the style entry it names).</summary>
        string GetDefaultInitValue(string stId);
    }
}
