namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element with a text: the text, tooltip, alignment and font (plain or of the style).</summary>
    public interface ITextElementCreator2
    {
        string Text { get; set; }

        string Tooltip { get; set; }

        VisuEnumHorizontalAlignment HorizontalAlignment { get; set; }

        VisuEnumVerticalAlignment VerticalAlignment { get; set; }

        void SetFont(System.Drawing.Font font, System.Drawing.Color color);

        void SetFont(INamedStyleFont styleFont);
    }
}
