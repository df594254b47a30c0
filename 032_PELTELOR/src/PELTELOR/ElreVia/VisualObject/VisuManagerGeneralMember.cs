namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The settings of the visualisation manager a source position can point at (a position's
    /// VisuManagerGeneralPosition); the refactoring reads 8 as the numpad/keypad's Y position.
    /// </summary>
    public enum VisuManagerGeneralMember
    {
        GlobalOpenNumpadKeypadPositionX = 7,
        GlobalOpenNumpadKeypadPositionY = 8
    }
}
