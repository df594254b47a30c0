namespace Evsatro.DiagramEditor.Wizard.Hardware.Rules;

using System;

using CommunityToolkit.Diagnostics;

using Contexts;

/// <summary>
/// Représente une règle de répartition des hardware.
/// </summary>
/// <seealso cref="IDistributeRule" />
internal class SlotsDistributeRule : IDistributeRule, ISlotsDistributeRule
{
    /// <summary>
    /// Initialise une nouvelle instance de la classe <see cref="SlotsDistributeRule"/>.
    /// </summary>
    /// <param name="context">
    /// Le context de répartition.
    /// </param>
    public SlotsDistributeRule(IDistributeContext context)
    {
        Guard.IsNotNull(context);

        // Slots taken by the bus expansion module are reserved up front and are not counted in
        // UsedSlots.
        this.UsefulSlotsSize = context.RackSlotsSize - context.BusExpansionModule.TotalSlotsSize;
    }

    /// <inheritdoc />
    public int UsefulSlotsSize { get; }

    /// <inheritdoc />
    public int UsedSlots { get; private set; }

    /// <inheritdoc />
    public int GetMaximumModuleCount(IRequiredModule requiredModule)
    {
        Guard.IsNotNull(requiredModule);

        // Integer division: with 7 free slots and 2 per unit, at most 3 units fit.
        return Math.Min((this.UsefulSlotsSize - this.UsedSlots) / requiredModule.Model.SlotsSize, requiredModule.Count);
    }

    /// <inheritdoc />
    public bool Update(IRequiredModule requiredModule)
    {
        Guard.IsNotNull(requiredModule);

        var modificator = this.UsedSlots + requiredModule.TotalSlotsSize;
        // A module is all or nothing; if its total slots overflow, nothing is added and UsedSlots
        // stays as it was.
        if (modificator > this.UsefulSlotsSize)
        {
            return false;
        }

        this.UsedSlots = modificator;

        return true;
    }
}
