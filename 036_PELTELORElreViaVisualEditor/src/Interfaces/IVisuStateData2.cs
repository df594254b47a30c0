namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>Renderer data with the automatic reduction of font sizes that do not fit.</summary>
    public interface IVisuStateData2 : IVisuStateData
    {
        bool AutoFontSizeReduction { get; set; }
    }
}
