/*
 * Describes a rack option by its display name, slot size and consumed current.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    public interface IRackModel
    {
        string DisplayName { get; }
        int SlotsSize { get; }
        int ConsumedCurrent { get; }
    }
}
