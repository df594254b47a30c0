namespace PELTELOR.ElreVia.VisualElem
{
    public interface ITableElementDataArrayUpdater
    {
    }
}
