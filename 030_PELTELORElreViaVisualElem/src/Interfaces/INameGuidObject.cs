namespace PELTELOR.ElreVia.VisualElem
{
    public interface INameGuidObject
    {
    }
}
