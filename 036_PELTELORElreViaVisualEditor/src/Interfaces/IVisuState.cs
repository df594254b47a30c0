namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>Shared and cached state of a visualization while it is painted.</summary>
    public interface IVisuState
    {
    }
}
