namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The colors a target device can show.</summary>
    public interface IVisualTargetColors
    {
        IVisualTargetColor[] TargetColors { get; }
    }
}
