namespace PELTELOR.ElreVia.VisualElem
{
    public interface IComplexPropertyChangeListener
    {
    }
}
