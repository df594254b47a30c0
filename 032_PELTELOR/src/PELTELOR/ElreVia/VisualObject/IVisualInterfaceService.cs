namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualInterfaceService
    {
    }
}
