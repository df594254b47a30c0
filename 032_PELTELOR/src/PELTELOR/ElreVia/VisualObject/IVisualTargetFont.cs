using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>One font of the target device with its sizes (in points) and styles ("regular", "bold", "italic", "bold_italic").</summary>
    public interface IVisualTargetFont
    {
        string FontName { get; }

        ICollection<string> Sizes { get; }

        ICollection<string> Styles { get; }

        /// <summary>The font of this machine that is drawn for it.</summary>
        string WindowsMatchingFontName { get; }
    }
}
