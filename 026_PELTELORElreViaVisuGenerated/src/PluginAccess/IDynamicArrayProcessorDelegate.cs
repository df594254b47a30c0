namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface IDynamicArrayProcessorDelegate
    {
    }
}
