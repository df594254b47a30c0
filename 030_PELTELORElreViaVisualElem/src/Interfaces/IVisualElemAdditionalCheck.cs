namespace PELTELOR.ElreVia.VisualElem
{
    public interface IVisualElemAdditionalCheck
    {
    }
}
