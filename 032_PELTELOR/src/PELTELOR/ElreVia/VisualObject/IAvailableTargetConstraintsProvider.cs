namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A target provider that tells what the target device's visualization supports.</summary>
    public interface IAvailableTargetConstraintsProvider : IAvailableTargetProvider
    {
        /// <summary>The element names whose interior the device can rotate, separated by '|'.</summary>
        string InteriorRotationElements { get; }
    }
}
