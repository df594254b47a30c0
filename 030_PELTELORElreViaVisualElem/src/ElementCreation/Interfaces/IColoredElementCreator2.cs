namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element with a fill color and an alarm color, plain or of the style.</summary>
    public interface IColoredElementCreator2
    {
        System.Drawing.Color Color { get; set; }

        System.Drawing.Color ColorAlarm { get; set; }

        INamedStyleColor StyleColor { get; set; }

        INamedStyleColor StyleColorAlarm { get; set; }
    }
}
