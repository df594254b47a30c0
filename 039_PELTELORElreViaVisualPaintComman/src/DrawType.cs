namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>What a drawing command draws, handed to the command factory as a number.</summary>
    public enum DrawType
    {
        VisuElement,
        BackgroundBitmap
    }
}
