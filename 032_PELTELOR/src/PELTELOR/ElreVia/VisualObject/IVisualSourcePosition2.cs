namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualSourcePosition2
    {
    }
}
