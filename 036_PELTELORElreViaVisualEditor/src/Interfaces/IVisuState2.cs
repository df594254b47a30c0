namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>Visualization state that takes the fonts of the target device.</summary>
    public interface IVisuState2 : IVisuState
    {
    }
}
