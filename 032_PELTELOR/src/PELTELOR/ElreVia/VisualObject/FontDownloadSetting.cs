namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Which fonts are downloaded to the device. Written from its callers.</summary>
    public enum FontDownloadSetting
    {
        NoFonts,
        LimitedRanges
    }
}
