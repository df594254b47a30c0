namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Extends version 2 without adding members, so both require the same implementation.
    /// </summary>
    public interface IVisualizationTargetProperties3 : IVisualizationTargetProperties2
    {
    }
}
