/*
 * Lists the three visual states a Profinet slot can take: visible, hidden or disabled.
 */
namespace Evsatro.DiagramEditor.ProfinetSlots
{
    public enum ProfinetSlotsVisualState
    {
        Visible,
        Hidden,
        Disabled
    }
}
