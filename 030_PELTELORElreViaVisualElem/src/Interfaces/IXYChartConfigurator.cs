namespace PELTELOR.ElreVia.VisualElem
{
    public interface IXYChartConfigurator
    {
    }
}
