namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>The renderer that paints a visualization offline, in the editor and scaled into previews.</summary>
    public interface IOfflineEditorRenderer2 : IVisualizationRenderer
    {
    }
}
