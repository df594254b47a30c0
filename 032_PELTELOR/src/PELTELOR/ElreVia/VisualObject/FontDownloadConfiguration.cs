using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The stored font download configuration of a visualisation manager; a new one downloads no fonts. Written from
    /// its callers.
    /// </summary>
    [StorageVersion("3.5.8.0")]
    public class FontDownloadConfiguration : GenericObject2, IFontDownloadConfig
    {
        [DefaultSerialization("FontDownloadSetting"), StorageVersion("3.5.8.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private FontDownloadSetting _fontDownloadSetting = FontDownloadSetting.NoFonts;

        [DefaultSerialization("FontDownloadRange"), StorageVersion("3.5.8.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private string _stFontDownloadRange = string.Empty;

        public FontDownloadSetting FontDownloadSetting
        {
            get { return _fontDownloadSetting; }
        }

        public string FontDownloadRange
        {
            get { return _stFontDownloadRange; }
        }
    }
}
