namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>A target provider that tells what the target device's visualization supports.</summary>
    public interface IAvailableTargetConstraintsProvider : IAvailableTargetProvider
    {
    }
}
