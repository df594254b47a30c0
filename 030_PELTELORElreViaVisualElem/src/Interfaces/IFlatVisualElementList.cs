namespace PELTELOR.ElreVia.VisualElem
{
    public interface IFlatVisualElementList
    {
    }
}
