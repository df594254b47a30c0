namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectWrapper
    {
    }
}
