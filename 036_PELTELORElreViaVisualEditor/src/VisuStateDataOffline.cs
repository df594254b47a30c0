namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>The renderer data of a visualization painted offline (in the editor).</summary>
    public class VisuStateDataOffline : IVisuStateData2
    {
        public bool AutoFontSizeReduction { get; set; }
    }
}
