namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>Written from its caller (036's VisualEditor, which hands it to the elements as a target constraint).</summary>
    public interface IAvailableTargetConstraintsProvider9 : IAvailableTargetConstraintsProvider8
    {
        /// <summary>Whether the device smooths (antialiases) each element on its own, not the whole visualization.</summary>
        bool TargetvisualizationAntialiasingPerSingleElement { get; }
    }
}
