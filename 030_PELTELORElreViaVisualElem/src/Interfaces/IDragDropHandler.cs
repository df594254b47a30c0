namespace PELTELOR.ElreVia.VisualElem
{
    public interface IDragDropHandler
    {
    }
}
