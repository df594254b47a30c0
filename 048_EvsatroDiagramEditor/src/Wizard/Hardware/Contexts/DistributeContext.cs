/*
 * Immutable input for the distribution rules: the rack slot count, the current the rack already
 * consumes, the power and bus expansion modules to assume, and the option flags, all fixed at
 * construction.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware.Contexts;

using CommunityToolkit.Diagnostics;

internal class DistributeContext : IDistributeContext
{
    public DistributeContext(int rackSlotsSize, int rackConsumedCurrent, IRequiredModule powerSupplyModuleForExpansion, IRequiredModule busExpansionModule, DistributeOptions options)
    {
        // A rack needs at least one slot and a non-negative consumed current; null modules also
        // throw, while options are stored unchecked.
        Guard.IsGreaterThanOrEqualTo(rackSlotsSize, 1);
        Guard.IsGreaterThanOrEqualTo(rackConsumedCurrent, 0);
        Guard.IsNotNull(powerSupplyModuleForExpansion);
        Guard.IsNotNull(busExpansionModule);

        this.Options = options;
        this.RackSlotsSize = rackSlotsSize;
        this.RackConsumedCurrent = rackConsumedCurrent;
        this.PowerSupplyModuleForExpansion = powerSupplyModuleForExpansion;
        this.BusExpansionModule = busExpansionModule;
    }

    /// <inheritdoc />
    public DistributeOptions Options { get; }

    /// <inheritdoc />
    public int RackSlotsSize { get; }

    /// <inheritdoc />
    public int RackConsumedCurrent { get; }

    /// <inheritdoc />
    public IRequiredModule PowerSupplyModuleForExpansion { get; }

    /// <inheritdoc />
    public IRequiredModule BusExpansionModule { get; }
}
