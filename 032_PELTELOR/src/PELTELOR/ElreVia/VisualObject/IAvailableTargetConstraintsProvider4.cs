/*
 * Extends version 3 of the constraints interface with one flag for gradient fill.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableTargetConstraintsProvider4 : IAvailableTargetConstraintsProvider3
    {
        bool SupportGradientFill { get; }
    }
}
