// Stand-in for the host platform: the target colours a device's visualisation settings (VisualizationTargetsettings) give.
namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The colors a target device can show.</summary>
    public interface IVisualTargetColors
    {
        IVisualTargetColor[] TargetColors { get; }
    }
}
