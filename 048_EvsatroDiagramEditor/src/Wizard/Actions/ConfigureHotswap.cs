/*
 * Wizard action that sets the CPU connector's hot-swap mode to Disabled when the reference
 * connector passes the IHasNJModuleFrom check or fails the IIsMainRackSupportHotSwapFrom check; in
 * every other case the current value stays unchanged. Both checks read the same connector, taken
 * from the resolver's finder.
 */
namespace Evsatro.DiagramEditor.Wizard.Actions;

using CdsObjectsHelper.Objects;

using CommunityToolkit.Diagnostics;

using NextoSystem.Wizard.Actions;

using Evsatro.DiagramEditor.RenrabexDevices.Services;

#pragma warning disable CDS0001
internal class ConfigureHotswap : INextoSystemTargetWizardAction
{
    private readonly IHasNJModuleFrom hasNJModuleFrom;
    private readonly IFinder finder;
    private readonly NextoSystem.CpuConnectors.INextoCpuConnectorResolver cpuConnectorResolver;
    private readonly IIsMainRackSupportHotSwapFrom isMainRackSupportHotSwapFrom;

    public ConfigureHotswap(IHasNJModuleFrom hasNJModuleFrom, NextoSystem.CpuConnectors.INextoCpuConnectorResolver cpuConnectorResolver, IIsMainRackSupportHotSwapFrom isMainRackSupportHotSwapFrom)
    {
        Guard.IsNotNull(hasNJModuleFrom);
        Guard.IsNotNull(cpuConnectorResolver);
        Guard.IsNotNull(isMainRackSupportHotSwapFrom);

        this.hasNJModuleFrom = hasNJModuleFrom;
        // The finder is taken from the resolver once, here, and Execute later reads its
        // ReferenceStub.
        this.finder = cpuConnectorResolver.NextoFinder.Finder;
        this.cpuConnectorResolver = cpuConnectorResolver;
        this.isMainRackSupportHotSwapFrom = isMainRackSupportHotSwapFrom;
    }

    /// <inheritdoc />
    public void Execute()
    {
        var cpuConnector = this.finder.ReferenceStub;

        var rackSupportHotSwap = this.isMainRackSupportHotSwapFrom.Execute(cpuConnector);
        var jetModule = this.hasNJModuleFrom.Execute(cpuConnector);

        // Example: module check false and hot swap supported true leaves the value alone; flipping
        // either one disables hot swap.
        if (jetModule || !rackSupportHotSwap)
        {
            var parentViewEditor = this.cpuConnectorResolver.GetConnectorEditor();
            // The bool result of the update is discarded.
            _ = parentViewEditor.TryUpdateValue(Evsatro.Devices.ModuleBindings.Enums.HotSwapModesEnum.Disabled, 2147483744u);
        }
    }
}
#pragma warning restore CDS0001
