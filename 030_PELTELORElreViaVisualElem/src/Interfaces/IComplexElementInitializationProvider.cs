namespace PELTELOR.ElreVia.VisualElem
{
    public interface IComplexElementInitializationProvider
    {
    }
}
