namespace PELTELOR.ElreVia.VisualObject
{
    public interface IFlatVisualElementList
    {
    }
}
