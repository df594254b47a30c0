// Stand-in for the host platform: the target colours a device's visualisation settings (VisualizationTargetsettings) give.
namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>One color of the target device, as 0xAARRGGBB.</summary>
    public interface IVisualTargetColor
    {
        uint ColorValue { get; }
    }
}
