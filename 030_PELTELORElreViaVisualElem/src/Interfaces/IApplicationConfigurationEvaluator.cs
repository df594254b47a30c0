namespace PELTELOR.ElreVia.VisualElem
{
    public interface IApplicationConfigurationEvaluator
    {
    }
}
