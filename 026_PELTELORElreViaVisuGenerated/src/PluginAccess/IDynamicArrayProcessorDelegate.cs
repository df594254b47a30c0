namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>Handles the dynamic arrays of a visualisation's elements; set up with the visualisation's arguments.</summary>
    public interface IDynamicArrayProcessorDelegate
    {
        void Initialize(IVisualisationFactoryCreateArguments createArguments);
    }
}
