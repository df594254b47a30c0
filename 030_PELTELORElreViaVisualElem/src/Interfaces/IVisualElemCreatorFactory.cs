namespace PELTELOR.ElreVia.VisualElem
{
    public interface IVisualElemCreatorFactory
    {
    }
}
