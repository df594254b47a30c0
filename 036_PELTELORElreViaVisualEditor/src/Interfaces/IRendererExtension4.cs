namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// The renderer's extension that tells whether a visualization is used by a client of a
    /// visualization manager (for the target size shown in the editor).
    /// </summary>
    public interface IRendererExtension4 : PELTELOR.ElreVia.VisualObject.IVisuUsageChecker
    {
    }
}
