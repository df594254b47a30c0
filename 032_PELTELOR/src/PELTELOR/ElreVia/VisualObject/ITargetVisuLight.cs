namespace PELTELOR.ElreVia.VisualObject
{
    public interface ITargetVisuLight
    {
    }
}
