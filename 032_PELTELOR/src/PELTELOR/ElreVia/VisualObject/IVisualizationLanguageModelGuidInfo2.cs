namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Written from its caller (036's VisualEditor, which asks it of the visualization it takes for modification):
    /// the guids of a visualization's generated language model entries, which it can complete.
    /// </summary>
    public interface IVisualizationLanguageModelGuidInfo2 : IVisualizationLanguageModelGuidInfo
    {
        /// <summary>Gives each generated entry that has no guid yet a new one.</summary>
        void AssureAllNecessaryGuidsAvailable();
    }
}
