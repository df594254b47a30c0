namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>The fonts a target device can show.</summary>
    public interface IVisualTargetFonts
    {
        IVisualTargetFont[] TargetFonts { get; }
    }
}
