namespace Evsatro.DiagramEditor.Wizard.Hardware.Rules
{
    public interface ISlotsDistributeRule : IDistributeRule
    {
        /// <summary>
        /// Gets the size of the useful slots.
        /// </summary>
        /// <value>
        /// The size of the useful slots.
        /// </value>
        int UsefulSlotsSize { get; }
        /// <summary>
        /// Slots already taken, to be read against UsefulSlotsSize for the rack.
        /// </summary>
        int UsedSlots { get; }
    }
}
