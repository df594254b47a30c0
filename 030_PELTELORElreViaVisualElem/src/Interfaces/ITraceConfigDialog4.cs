namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITraceConfigDialog4
    {
    }
}
