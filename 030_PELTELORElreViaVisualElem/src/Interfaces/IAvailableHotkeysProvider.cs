namespace PELTELOR.ElreVia.VisualElem
{
    public interface IAvailableHotkeysProvider
    {
    }
}
