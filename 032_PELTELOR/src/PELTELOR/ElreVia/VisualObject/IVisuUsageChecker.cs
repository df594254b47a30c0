namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisuUsageChecker
    {
    }
}
