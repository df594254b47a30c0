namespace PELTELOR.ElreVia.VisualElem
{
    public interface IXYChartElementInitialization
    {
    }
}
