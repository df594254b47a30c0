namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualObjectIdentification
    {
    }
}
