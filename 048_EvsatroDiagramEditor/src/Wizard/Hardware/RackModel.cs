/*
 * Describes a rack model by display name, slot count and consumed current. The guards reject a
 * blank name and negative numbers, and the values cannot change after construction.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware;

using System.Diagnostics;
using CommunityToolkit.Diagnostics;

[DebuggerDisplay("{this.DisplayName} ({this.SlotsSize})")]
internal class RackModel : IRackModel
{
    public RackModel(string displayName, int slotsSize, int consumedCurrent)
    {
        Guard.IsNotNullOrWhiteSpace(displayName);
        Guard.IsGreaterThanOrEqualTo(slotsSize, 0);
        Guard.IsGreaterThanOrEqualTo(consumedCurrent, 0);

        this.DisplayName = displayName;
        this.SlotsSize = slotsSize;
        this.ConsumedCurrent = consumedCurrent;
    }

    public string DisplayName { get; }

    public int SlotsSize { get; }

    public int ConsumedCurrent { get; }
}
