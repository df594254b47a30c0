namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITrendStorageConfigurator2
    {
    }
}
