namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface IVisualisationFactory
    {
    }
}
