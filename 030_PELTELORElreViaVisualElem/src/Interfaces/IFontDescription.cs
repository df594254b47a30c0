namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A font of an element: its name, size and style.</summary>
    public interface IFontDescription
    {
        string Name { get; }

        int Size { get; }

        System.Drawing.FontStyle Style { get; }

        /// <summary>The font's color: a System.Drawing.Color, or an INamedStyleColor of the style.</summary>
        object Color { get; }
    }

    /// <summary>A font whose size may be fractional.</summary>
    public interface IFontDescription3 : IFontDescription
    {
        double DoubleFontSize { get; set; }
    }

    /// <summary>A font of the visualisation's style, an entry known there by its name.</summary>
    public interface INamedFontDescription : IFontDescription
    {
        /// <summary>The entry's name in the style.</summary>
        string Identifier { get; }

        /// <summary>The font the entry stood for when it was chosen: its name, size and style.</summary>
        string Name { get; }

        int Size { get; }

        System.Drawing.FontStyle Style { get; }
    }

    /// <summary>A font as the element's settings hold it.</summary>
    public interface IFontDesc
    {
        string Name { get; }

        float Size { get; }
    }

    /// <summary>A font with its style given as the paint commands' font flags.</summary>
    public interface IFontDesc2 : IFontDesc
    {
        uint Flags { get; }
    }
}
