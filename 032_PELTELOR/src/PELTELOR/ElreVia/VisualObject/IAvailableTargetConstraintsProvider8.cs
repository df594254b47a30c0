namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableTargetConstraintsProvider8
    {
    }
}
