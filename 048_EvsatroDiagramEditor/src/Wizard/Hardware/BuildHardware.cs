/*
 * Splits an ordered list of required modules across as many racks of one model as needed. Execute
 * turns the rack base into a rack model, gets a distribution context, and has
 * DistributeModulesForRacks fill racks one at a time. Each rack is filled by
 * DistributeModulesForRack, which places modules in list order under fresh rules until one no
 * longer fits, then hands back the rest. Racks after the first begin with the expansion power
 * supply, and each rack ends with the bus expansion module when that module takes slots.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware;

using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using DevicesShapeControllers.DevicesBase;
using NetExtensions;
using Evsatro.DiagramEditor.Wizard.Hardware.Contexts;

internal class BuildHardware : IBuildHardware
{
    private readonly IDistributeContextFactory contextFactory;
    private readonly IHardwareFactory hardwareFactory;

    public BuildHardware(IDistributeContextFactory contextFactory, IHardwareFactory hardwareFactory)
    {
        Guard.IsNotNull(contextFactory);
        Guard.IsNotNull(hardwareFactory);

        this.hardwareFactory = hardwareFactory;
        this.contextFactory = contextFactory;
    }

    public IList<IRequiredRack> Execute(IDeviceIdentification targetIdentification, IRackBase rackBase, IDeviceIdentification? powerSupplyIdentification, bool isPowerSupplyRedundant, IList<IRequiredModule> requiredModules)
    {
        Guard.IsNotNull(rackBase);
        Guard.IsNotNull(requiredModules);

        var rackModel = this.hardwareFactory.CreateRackModel(rackBase);

        return this.Execute(targetIdentification, rackModel, powerSupplyIdentification, isPowerSupplyRedundant, requiredModules);
    }

    public IList<IRequiredRack> Execute(IDeviceIdentification targetIdentification, IRackModel rackModel, IDeviceIdentification? powerSupplyIdentification, bool isPowerSupplyRedundant, IList<IRequiredModule> requiredModules)
    {
        Guard.IsNotNull(rackModel);
        Guard.IsNotNull(requiredModules);

        var context = this.contextFactory.CreateFullContext(targetIdentification, rackModel, requiredModules);
        var requiredRacks = this.DistributeModulesForRacks(context, requiredModules);

        return requiredRacks;
    }

    /// <summary>
    /// Example: with [power supply, CPU, A×10] and rules allowing six A per rack, rack 1 holds
    /// power supply, CPU and A×6, and rack 2 holds the expansion power supply and A×4. Each rack is
    /// followed by the bus expansion module when that module has slots.
    /// </summary>
    internal IList<IRequiredRack> DistributeModulesForRacks(IDistributeContext context, IList<IRequiredModule> requiredModules)
    {
        Guard.IsNotNull(context);
        Guard.IsNotNull(requiredModules);

        if (requiredModules.Count == 0)
        {
            return Array.Empty<IRequiredRack>();
        }

        var requiredRacks = new List<IRequiredRack>();
        var busExpansion = context.BusExpansionModule;
        var powerSupplyExpansion = context.PowerSupplyModuleForExpansion;
        var requiredModulesRemaining = requiredModules;

        while (requiredModulesRemaining.Count > 0)
        {
            var totalRequiredModules = (IEnumerable<IRequiredModule>)requiredModulesRemaining;
            var notMainRack = requiredRacks.Count > 0;
            var moduleMinimumCount = 1;

            // Later racks get the expansion power supply ahead of the remaining modules, so they
            // need two placed modules instead of one.
            if (notMainRack)
            {
                totalRequiredModules = totalRequiredModules.Prepend(powerSupplyExpansion);
                moduleMinimumCount++;
            }

            var requiredRackModules = this.DistributeModulesForRack(context, totalRequiredModules, out var requiredModulesRemaining2);

            // Too few placed modules ends the loop, which prevents a rack holding only the
            // expansion power supply; modules still remaining are then left out of the returned
            // racks.
            if (requiredRackModules.Count < moduleMinimumCount)
            {
                break;
            }

            if (busExpansion.TotalSlotsSize > 0)
            {
                requiredRackModules.Add(busExpansion);
            }

            requiredModulesRemaining = requiredModulesRemaining2;

            var requiredRack = this.hardwareFactory.CreateRequiredRack(context.RackModel, requiredRackModules);
            requiredRacks.Add(requiredRack);
        }

        return requiredRacks;
    }

    internal List<IRequiredModule> DistributeModulesForRack(IDistributeContext context, IEnumerable<IRequiredModule> requiredModules, out IList<IRequiredModule> requiredModulesRemaining)
    {
        Guard.IsNotNull(context);
        Guard.IsNotNull(requiredModules);

        var requiredRackModules = new List<IRequiredModule>();
        var lastProcessedRemainingModule = default(IRequiredModule);
        var rules = this.contextFactory.CreateRules(context);

        // i counts every item taken from the sequence, including the one being processed, so
        // Skip(i) below resumes after it.
        var i = 0;

        foreach (var requiredModule in requiredModules)
        {
            i++;

            // Zero-count modules are passed over; because i counts them, they are not carried into
            // the remaining list.
            if (requiredModule.Count == 0)
            {
                continue;
            }

            var currentRequiredModule = requiredModule;
            var ruleModuleQuantity = context.GetMaximumModuleCount(rules, currentRequiredModule);

            if (ruleModuleQuantity == 0)
            {
                lastProcessedRemainingModule = currentRequiredModule;
                break;
            }

            // Example: Count 5 with a maximum of 3 splits into 3 placed now and a 2-count
            // remainder that heads the remaining list.
            if (ruleModuleQuantity < currentRequiredModule.Count)
            {
                (currentRequiredModule, lastProcessedRemainingModule) = currentRequiredModule.Split(ruleModuleQuantity);
            }

            var updatedRuleModuleQuantity = context.UpdateRules(rules, currentRequiredModule);

            // If the rules reject the update, the module is not placed and is carried over whole
            // to the next rack.
            if (updatedRuleModuleQuantity == false)
            {
                lastProcessedRemainingModule = requiredModule;
                break;
            }

            requiredRackModules.Add(currentRequiredModule);

            // A split remainder must go to the next rack, so placing stops here.
            if (lastProcessedRemainingModule != null)
            {
                break;
            }
        }

        requiredModulesRemaining = new List<IRequiredModule>();

        if (lastProcessedRemainingModule != null)
        {
            requiredModulesRemaining.Add(lastProcessedRemainingModule);
        }

        // The sequence is enumerated a second time here, so it must yield the same items in the
        // same order as in the loop.
        requiredModulesRemaining.AddRange(requiredModules.Skip(i));

        return requiredRackModules;
    }
}
