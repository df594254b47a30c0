namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>A creator of an element bound to a boolean variable, with its visibility variable, tooltip and position.</summary>
    public interface IBooleanElementCreator
    {
        string Variable { get; set; }

        string Invisible { get; set; }

        string Tooltip { get; set; }

        System.Drawing.Rectangle Position { get; set; }
    }
}
