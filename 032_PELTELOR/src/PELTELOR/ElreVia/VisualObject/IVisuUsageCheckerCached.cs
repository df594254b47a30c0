namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisuUsageCheckerCached
    {
    }
}
