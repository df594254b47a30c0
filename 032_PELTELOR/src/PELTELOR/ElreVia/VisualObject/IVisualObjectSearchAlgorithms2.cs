namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectSearchAlgorithms2 : IVisualObjectSearchAlgorithms
    {
    }
}
