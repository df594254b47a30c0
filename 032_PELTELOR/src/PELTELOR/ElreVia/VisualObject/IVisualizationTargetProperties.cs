namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>What the target device of a visualisation manager offers its visualisations. Written from its callers.</summary>
    public interface IVisualizationTargetProperties
    {
        /// <summary>The hotkeys the target offers, or null when no provider tells them.</summary>
        IAvailableHotkeysProvider AvailableHotkeys { get; }
    }

    public interface IVisualizationTargetProperties2 : IVisualizationTargetProperties
    {
        /// <summary>What the target's visualisation supports (fonts, colors, elements, ...), or null when no provider tells it.</summary>
        IAvailableTargetConstraintsProvider AvailableTargetConstraints { get; }
    }
}
