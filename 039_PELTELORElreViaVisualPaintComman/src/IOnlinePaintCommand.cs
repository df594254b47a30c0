namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>
    /// One paint command read from a command buffer: its command code (as CommandTag numbers them) and
    /// the area it paints. Written from its callers (the static elements' shape generation).
    /// </summary>
    public interface IOnlinePaintCommand
    {
        uint CommandTag { get; }

        /// <summary>The area the command paints; empty for a command that paints nothing (a setting).</summary>
        System.Drawing.Rectangle BoundingRectangle { get; }
    }
}
