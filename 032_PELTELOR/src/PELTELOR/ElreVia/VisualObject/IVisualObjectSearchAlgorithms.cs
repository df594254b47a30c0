namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectSearchAlgorithms
    {
    }
}
