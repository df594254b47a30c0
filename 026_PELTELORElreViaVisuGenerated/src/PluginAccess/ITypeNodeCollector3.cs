namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface ITypeNodeCollector3
    {
    }
}
