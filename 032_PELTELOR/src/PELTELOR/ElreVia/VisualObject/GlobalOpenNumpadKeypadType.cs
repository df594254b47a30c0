namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Where the visualization manager opens the numpad and keypad of all its visualizations: as each input says, or
    /// at the fixed position its settings give (the manager writes the value as its General.GlobalOpenNumpadKeypadType setting).
    /// </summary>
    public enum GlobalOpenNumpadKeypadType
    {
        None = 0,
        PositionFixed = 1
    }
}
