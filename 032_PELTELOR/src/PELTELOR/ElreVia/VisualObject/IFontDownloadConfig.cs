namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Which fonts the visualisation manager downloads to the device. Written from its callers.</summary>
    public interface IFontDownloadConfig
    {
        FontDownloadSetting FontDownloadSetting { get; }

        /// <summary>The character ranges downloaded when the setting is LimitedRanges.</summary>
        string FontDownloadRange { get; }
    }
}
