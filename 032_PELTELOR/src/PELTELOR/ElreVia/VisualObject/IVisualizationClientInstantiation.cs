namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Works out which visualisations the clients of a visualisation manager instantiate (the visual editor asks it
    /// whether the visualisation it shows is instantiated on the target).
    /// </summary>
    public interface IVisualizationClientInstantiation
    {
        /// <summary>Names the visualisation manager.</summary>
        void Initialize(int nProjectHandle, System.Guid gdVisuManager);

        IVisualizationClientInstantiationInformation GetInstantiationInformation(IVisualizationClientInstantiationStorage storage);
    }
}
