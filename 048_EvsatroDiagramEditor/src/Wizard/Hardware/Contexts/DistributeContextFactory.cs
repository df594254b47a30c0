/*
 * Builds the context that the distribution rules run against for one rack. Create reads the rack
 * slots and the rack's consumed current, sets the extended-current option when any required module
 * is in the Jet family, and first assumes zero bus expansion modules and, if no power supply is
 * required, one default power supply. Then, if the OEM target setting asks for it, it replays
 * every required module through fresh rules and, on any rejection, returns a context with one bus
 * expansion module instead.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware.Contexts;

using System.Collections.Generic;
using System.Linq;

using CommunityToolkit.Diagnostics;

using OEMSettings;

using Rules;

using TargetWizard.TargetModels;

using TargetPages.RackAndPowerWizardPage.Calculations;

using VickieDevices;

using DevicesShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;

internal class DistributeContextFactory : IDistributeContextFactory
{
    private readonly IHardwareFactory hardwareFactory;
    private readonly IOEMSettingsManager oemSettingsManager;
    private readonly IDistributeRulesFactory rulesFactory;
    private readonly IGetRackCurrentService getRackCurrent;
    private readonly INextoDevicesManager nextoDevicesManager;

    /// <summary>
    /// Wires the services held by AP.Deps plus new HardwareFactory and DistributeRulesFactory
    /// instances.
    /// </summary>
    public DistributeContextFactory()
        : this(new HardwareFactory(), Evsatro.DiagramEditor.AP.Deps.GetRackCurrentService, Evsatro.DiagramEditor.AP.Deps.NextoDevicesManager, Evsatro.DiagramEditor.AP.Deps.OEMSettingsMgr, new DistributeRulesFactory())
    {
    }

    public DistributeContextFactory(IHardwareFactory hardwareFactory, IGetRackCurrentService getRackCurrent, INextoDevicesManager nextoDevicesManager, IOEMSettingsManager oemSettingsManager, IDistributeRulesFactory rulesFactory)
    {
        Guard.IsNotNull(hardwareFactory);
        Guard.IsNotNull(getRackCurrent);
        Guard.IsNotNull(nextoDevicesManager);
        Guard.IsNotNull(oemSettingsManager);
        Guard.IsNotNull(rulesFactory);

        this.hardwareFactory = hardwareFactory;
        this.getRackCurrent = getRackCurrent;
        this.nextoDevicesManager = nextoDevicesManager;
        this.oemSettingsManager = oemSettingsManager;
        this.rulesFactory = rulesFactory;
    }

    /// <inheritdoc />
    public IDistributeContext Create(ITargetModel targetModel, IRackBase rackBase, IList<IRequiredModule> requiredModules)
    {
        Guard.IsNotNull(targetModel);
        Guard.IsNotNull(requiredModules);
        Guard.IsNotNull(rackBase);

        // We get the power if any.
        var powerSupplyModule = requiredModules.FirstOrDefault(x => x.Model.ModuleType == ModuleType.PowerSupply);

        int rackSlotsSize = (int)rackBase.Slots;
        int rackConsumedCurrent = this.getRackCurrent.Execute(targetModel, rackBase.Name);
        DistributeOptions options = DistributeOptions.None;

        // Any Jet-family module makes the current rule also credit each module's extended current.
        if (HasNextoJetModule(requiredModules))
        {
            options |= DistributeOptions.UseExtendedSuppliedCurrent;
        }

        // A count of zero gives this module zero slots and zero current, so the first context
        // reserves nothing for bus expansion.
        IRequiredModule busExpansionModule = this.CreateRequiredModuleForNX4000(count: 0);

        // On crée le module power si on n'en a pas, cela permet de ne pas crasher sur les
        // autres fonctions.
        IRequiredModule powerModule = powerSupplyModule ?? this.CreateRequiredModuleForNX8000(count: 1);
        var context = new DistributeContext(rackSlotsSize, rackConsumedCurrent, powerModule, busExpansionModule, options);

        // Si le context seul n'est pas suffisant pour distribuer alors on ajoute un module d'extension
        // bus.
        if (this.IsBusExpansionModuleRequired(context, targetModel, requiredModules))
        {
            // With a count of one, the bus expansion module takes its slots out of the rack's
            // useful slots and adds its consumed current to the load the rules start from.
            IRequiredModule busModuleForExpansion = this.CreateRequiredModuleForNX4000(count: 1);

            context = new DistributeContext(rackSlotsSize, rackConsumedCurrent, powerModule, busModuleForExpansion, options);
        }

        return context;
    }

    /// <summary>
    /// Returns true only when the OEM setting Wizard/NeedBusExpansion is true for the target and
    /// the modules do not all fit the given context.
    /// </summary>
    private bool IsBusExpansionModuleRequired(IDistributeContext context, ITargetModel targetModel, IList<IRequiredModule> requiredModules)
    {
        var deviceIdentification = targetModel.DeviceIdentification;

        var needBusExpansion = this.oemSettingsManager.GetTargetValue<bool>(deviceIdentification, "Wizard/NeedBusExpansion");

        if (!needBusExpansion)
        {
            return false;
        }

        // Each rule is stateful, so modules are fed in list order and each accepted one uses up
        // slots or current; All stops at the first rejection. Example with the slot rule: 10
        // useful slots and modules of 4, 4 and 4 slots fail on the third.
        return !this.rulesFactory.Create(context).All(rule => requiredModules.All(m => rule.Update(m)));
    }

    /// <summary>
    /// Looks up each module's family by its device identification id and reports whether any
    /// matches the Jet family id; an empty list gives false.
    /// </summary>
    private bool HasNextoJetModule(IList<IRequiredModule> requiredModules)
    {
        return requiredModules
            .Select(module => (Module: module, DeviceId: module.Model.DeviceIdentification.Id))
            .Select(a => (a.Module, Family: this.nextoDevicesManager.GetModuleFamily(a.DeviceId)))
            .Where(a => a.Family == Evsatro.Devices.DeviceFamilies.JetFamilyId)
            .Select(a => a.Module)
            .Any();
    }

    private IRequiredModule CreateRequiredModuleForNX4000(int count)
    {
        return this.hardwareFactory.CreateRequiredModuleFor<NX4000>(ModuleType.BusExpansion, count);
    }

    private IRequiredModule CreateRequiredModuleForNX8000(int count)
    {
        return this.hardwareFactory.CreateRequiredModuleFor<NX8000>(ModuleType.PowerSupply, count);
    }
}
