namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualizationClientInstantiation
    {
    }
}
