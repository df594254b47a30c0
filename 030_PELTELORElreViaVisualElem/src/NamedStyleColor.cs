using System.Drawing;

namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A color of the visualisation's style as an element stores it: the entry's name and the color it stood for.</summary>
    public class NamedStyleColor : INamedStyleColor, INamedStyleObject
    {
        public NamedStyleColor(Color originalColor, string stCanonicalName)
        {
            OriginalColor = originalColor;
            CanonicalName = stCanonicalName;
        }

        public Color OriginalColor { get; }

        public string CanonicalName { get; }

        /// <summary>The color it stood for, where the style lacks the entry.</summary>
        public int FallbackValue
        {
            get { return OriginalColor.ToArgb(); }
        }

        object INamedStyleObject.FallbackValue
        {
            get { return FallbackValue; }
        }
    }
}
