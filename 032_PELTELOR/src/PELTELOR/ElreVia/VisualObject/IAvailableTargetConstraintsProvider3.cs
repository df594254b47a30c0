namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableTargetConstraintsProvider3 : IAvailableTargetConstraintsProvider2
    {
        /// <summary>The element names shown only when also listed as available, separated by '|'.</summary>
        string InverseAvailableTargetVisualElements { get; }
    }
}
