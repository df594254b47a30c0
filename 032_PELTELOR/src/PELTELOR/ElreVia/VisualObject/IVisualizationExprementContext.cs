namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Where an exprement (statement or expression) of a visualization stands: its element, input action or hotkey.</summary>
    public interface IVisualizationExprementContext
    {
    }
}
