namespace PELTELOR.ElreVia.VisuGenerated
{
    public interface IVisualisationFactoryCreateArgumentsBuilder2
    {
    }
}
