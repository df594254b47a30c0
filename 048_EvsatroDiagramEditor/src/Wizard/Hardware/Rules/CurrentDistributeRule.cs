namespace Evsatro.DiagramEditor.Wizard.Hardware.Rules;

using System;
using System.Collections.Generic;

using CommunityToolkit.Diagnostics;

using Contexts;

/// <summary>
/// Représente une règle de répartition de modules liée au courant.
/// </summary>
/// <seealso cref="IDistributeRule" />
internal class CurrentDistributeRule : IDistributeRule, ICurrentDistributeRule
{
    private readonly bool useExtendedSuppliedCurrent;
    /// <summary>
    /// These types are always accepted, even when the current balance goes negative.
    /// </summary>
    private static readonly IList<ModuleType> AlwaysAddModule = new List<ModuleType>
    {
        ModuleType.PowerSupply,
        ModuleType.Cpu,
        ModuleType.BusExpansion,
    }.AsReadOnly();

    /// <summary>
    /// Initialise une nouvelle instance de la classe <see cref="CurrentDistributeRule"/>.
    /// </summary>
    /// <param name="context">
    /// Le context.
    /// </param>
    public CurrentDistributeRule(IDistributeContext context)
    {
        Guard.IsNotNull(context);

        var (consumed, _) = GetTotalCurrents(context.BusExpansionModule);

        // The balance starts negative at the rack's own consumption plus the bus expansion's: with
        // a rack using 100 and a bus module using 50, TotalCurrent is -150 until a supply is
        // added.
        this.TotalCurrent = -(context.RackConsumedCurrent + consumed);

        this.useExtendedSuppliedCurrent = context.Options.HasFlag(DistributeOptions.UseExtendedSuppliedCurrent);
    }

    /// <summary>
    /// Obtiens le courant total consommé ou fourni.
    /// </summary>
    /// <remarks>
    /// Si le courant est supérieur à zéro alors le rack fournit du courant
    /// et n'en consomme pas.
    /// </remarks>
    public int TotalCurrent { get; private set; }

    /// <summary>
    /// Obtiens le nombre maximal de module de type <paramref name="requiredModule"/>
    /// peuvent rentrer dans le rack deviceModel.
    /// </summary>
    /// <param name="requiredModule">
    /// Le module.
    /// </param>
    public int GetMaximumModuleCount(IRequiredModule requiredModule)
    {
        Guard.IsNotNull(requiredModule);

        var type = requiredModule.Model.ModuleType;

        if (AlwaysAddModule.Contains(type))
        {
            return requiredModule.Count;
        }

        var (consumedCurrent, _) = GetTotalCurrents(requiredModule);

        // Le module ne consomme pas de courant, il peut toujours être ajouté.
        if (consumedCurrent <= 0)
        {
            return requiredModule.Count;
        }

        // A consuming module gets no units while the balance is zero or negative.
        if (this.TotalCurrent <= 0)
        {
            return 0;
        }

        // Uses the per-unit consumption: with 500 left and 120 per unit, at most 4 units fit.
        return Math.Min(this.TotalCurrent / requiredModule.Model.ConsumedCurrent, requiredModule.Count);
    }

    /// <inheritdoc />
    public bool Update(IRequiredModule requiredModule)
    {
        Guard.IsNotNull(requiredModule);

        var count = requiredModule.Count;
        var model = requiredModule.Model;
        var type = model.ModuleType;

        var (consumedCurrent, suppliedCurrent) = GetTotalCurrents(requiredModule);
        // Both the supplied and the consumed currents are multiplied by the count.
        var modificator = this.TotalCurrent + suppliedCurrent - consumedCurrent;

        if (this.useExtendedSuppliedCurrent)
        {
            // Extended current counts only when the option is set, which the context factory does
            // when a Jet family module is present.
            modificator += model.ExtendedCurrent * count;
        }

        // Si on a plus de courant alors on dit non.
        if ((modificator < 0) && !AlwaysAddModule.Contains(type))
        {
            return false;
        }

        // The balance is kept even when negative for always-added types, so later modules see the
        // deficit.
        this.TotalCurrent = modificator;

        return true;
    }

    private static (int Consumed, int Supplied) GetTotalCurrents(IRequiredModule requiredModule)
    {
        int count = requiredModule.Count;

        var model = requiredModule.Model;
        int consumed = model.ConsumedCurrent * count;
        int supplied = model.SuppliedCurrent * count;

        return (consumed, supplied);
    }
}
