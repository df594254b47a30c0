namespace PELTELOR.ElreVia.VisualEditor
{
    using PELTELOR.ElreVia.VisualObject;
    using PELTELOR.ElreVia.VisualPaintCommands;

    /// <summary>
    /// The state a renderer shares with the paint commands of its visualization: the fonts the
    /// target device offers.
    /// </summary>
    public class VisuState : IVisuState2
    {
        /// <summary>The target device's fonts, as the editor hands them on.</summary>
        public IVisualTargetFonts TargetFonts { get; set; }
    }
}
