/*
 * Stores one flag, automatic font size reduction, in a field tagged with its storage name and
 * version. The property reads and writes it without checks, and a new object starts with false.
 */
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The stored font settings of a visualisation manager.</summary>
    [StorageVersion("3.5.12.0")]
    public class VisualManagerFontSettings : GenericObject2, IVisualManagerFontSettings
    {
        [DefaultSerialization("AutoFontSizeReduction"), StorageVersion("3.5.12.0"), DefaultDuplication(DuplicationMethod.Copy)]
        private bool _bAutoFontSizeReduction;

        public bool AutoFontSizeReduction
        {
            get { return _bAutoFontSizeReduction; }
            set { _bAutoFontSizeReduction = value; }
        }
    }
}
