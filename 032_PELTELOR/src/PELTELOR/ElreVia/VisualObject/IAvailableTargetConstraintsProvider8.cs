/*
 * Adds a real-paint-commands flag on top of version 7 of the same chain.
 */
namespace PELTELOR.ElreVia.VisualObject
{
    public interface IAvailableTargetConstraintsProvider8 : IAvailableTargetConstraintsProvider7
    {
        bool SupportRealPaintCommands { get; }
    }
}
