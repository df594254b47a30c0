namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A color of the visualisation's style, an entry known there by its name.</summary>
    public interface INamedStyleColor
    {
        /// <summary>The color the entry stood for when it was chosen.</summary>
        System.Drawing.Color OriginalColor { get; }

        /// <summary>The entry's name in the style.</summary>
        string CanonicalName { get; }

        /// <summary>The ARGB value the generated code takes where the style lacks the entry.</summary>
        int FallbackValue { get; }
    }
}
