// Stand-in for the host platform: a creator of the font files a target visualisation downloads (one per kind of
// target, by its type GUID).
namespace PELTELOR.ElreVia.VisualElemRepository
{
    public interface IFontDownloadDataCreator
    {
        /// <summary>The font file of the font with its ranges, its name on the device, and which range info and range it holds.</summary>
        System.IO.Stream CreateFontData(Profiles.ISingleFontAndRangeInfo font, out string stFileName, out int nRangeInfoNumber, out int nRangeNumber);
    }
}
