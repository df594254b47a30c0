namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualManagerObject
    {
    }
}
