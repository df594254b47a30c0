namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableHotkeysProvider
    {
    }
}
