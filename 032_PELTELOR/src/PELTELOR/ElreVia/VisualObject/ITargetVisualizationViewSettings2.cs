/*
 * Builds a chain of three interfaces, each including the previous one: version 2 adds nothing,
 * version 3 adds a client operation type, and version 4 adds an isotropic-scale flag.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    public interface ITargetVisualizationViewSettings2 : ITargetVisualizationViewSettings
    {
    }

    public interface ITargetVisualizationViewSettings3 : ITargetVisualizationViewSettings2
    {
        eDefaultInputSetting ClientOperationType { get; }
    }

    public interface ITargetVisualizationViewSettings4 : ITargetVisualizationViewSettings3
    {
        bool ScaleTypeIsotropic { get; }
    }
}
