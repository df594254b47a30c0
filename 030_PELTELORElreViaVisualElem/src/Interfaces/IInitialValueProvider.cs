namespace PELTELOR.ElreVia.VisualElem
{
    public interface IInitialValueProvider
    {
    }
}
