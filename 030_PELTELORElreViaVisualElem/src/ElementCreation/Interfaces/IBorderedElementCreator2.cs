namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element with a frame: its width, colors (plain or of the style) and line style.</summary>
    public interface IBorderedElementCreator2
    {
        int LineWidth { get; set; }

        System.Drawing.Color FrameColor { get; set; }

        System.Drawing.Color FrameColorAlarm { get; set; }

        VisuEnumPenStyle FrameAttributes { get; set; }

        INamedStyleColor StyleFrameColor { get; set; }

        INamedStyleColor StyleFrameColorAlarm { get; set; }
    }
}
