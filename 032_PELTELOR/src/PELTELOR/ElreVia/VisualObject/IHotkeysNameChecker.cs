namespace PELTELOR.ElreVia.VisualObject
{
    public interface IHotkeysNameChecker
    {
    }
}
