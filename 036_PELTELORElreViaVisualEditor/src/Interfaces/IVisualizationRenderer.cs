namespace PELTELOR.ElreVia.VisualEditor
{
    public interface IVisualizationRenderer
    {
    }
}
