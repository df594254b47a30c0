namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface IVisuOnlineManager
    {
    }
}
