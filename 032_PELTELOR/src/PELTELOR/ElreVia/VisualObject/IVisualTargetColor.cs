namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>One color of the target device, as 0xAARRGGBB.</summary>
    public interface IVisualTargetColor
    {
        uint ColorValue { get; }
    }
}
