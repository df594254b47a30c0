// Stand-in for the host platform: the target colours a device's visualisation settings (VisualizationTargetsettings) give.
namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The colors a target device can show.</summary>
    public interface IVisualTargetColors
    {
        IVisualTargetColor[] TargetColors { get; }

        /// <summary>The target colors as colors, in the order of TargetColors.</summary>
        System.Drawing.Color[] Colors { get; }
    }
}
