namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The visualisation manager's store of how its clients instantiate the visualisations; a client reads its
    /// instantiation information from it.
    /// </summary>
    public interface IVisualizationClientInstantiationStorage
    {
    }
}
