/*
 * Gathers the modules a target needs, in order: an optional power supply, the CPU, then the
 * modules stored under Network and then IoConfig in the wizard's required-module store. Order
 * matters, because rack distribution places modules in list order. Power supply and CPU entries
 * are built through the hardware factory, with a count of two when redundant and one otherwise.
 * The CPU identification is looked up from the target's device identification and its redundancy
 * option.
 */
namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Services;

using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using NextoSet;
using NextoSystem.Services;
using TargetWizard.TargetModels;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

/// <summary>
/// Presents an object for collecting modules.
/// </summary>
internal class CollectModules : ICollectModules
{
    private readonly IHardwareFactory hardwareFactory;
    private readonly IGetNextoCpuIdentification getNextoCpuIdentification;

    /// <summary>
    /// Initializes a new instance of the <see cref="CollectModules"/> class.
    /// </summary>
    /// <param name="hardwareFactory">Represents an object of <see cref="IHardwareFactory"/> type.</param>
    /// <param name="nextoCpuService">Represents an object of <see cref="IGetNextoCpuIdentification"/> type.</param>
    public CollectModules(IHardwareFactory hardwareFactory, IGetNextoCpuIdentification nextoCpuService)
    {
        Guard.IsNotNull(hardwareFactory);
        Guard.IsNotNull(nextoCpuService);

        this.hardwareFactory = hardwareFactory;
        this.getNextoCpuIdentification = nextoCpuService;
    }

    /// <inheritdoc/>
    public IList<IRequiredModule> Execute(INextoWizardPageService wizardPageService, IDeviceIdentification? powerSupplyIdentification, bool isPowerSupplyRedundant)
    {
        Guard.IsNotNull(wizardPageService);

        var requiredModules = new List<IRequiredModule>();
        var targetModel = wizardPageService.TargetModel;
        var requiredModulesValueStore = wizardPageService.RequiredModules;

        // Without a power supply identification, no power supply entry is added and the CPU comes
        // first.
        if (powerSupplyIdentification != null)
        {
            requiredModules.Add(this.CreatePowerSupplyModule(powerSupplyIdentification, isPowerSupplyRedundant));
        }

        requiredModules.Add(this.CreateCpuModule(targetModel));
        // Network modules are added before IoConfig modules, so they are placed first.
        requiredModules.AddRange(requiredModulesValueStore.Retrieve("Network"));
        requiredModules.AddRange(requiredModulesValueStore.Retrieve("IoConfig"));

        return requiredModules;
    }

    private IRequiredModule CreatePowerSupplyModule(IDeviceIdentification powerSupplyIdentification, bool isPowerSupplyRedundant)
    {
        var deviceType = powerSupplyIdentification.Type;
        var deviceId = powerSupplyIdentification.Id;
        // A redundant supply is requested as two units of the same module.
        var powerSupplyCount = isPowerSupplyRedundant ? 2 : 1;
        var moduleModel = this.hardwareFactory.CreateModuleModel(deviceType, deviceId, ModuleType.PowerSupply);

        return this.hardwareFactory.CreateRequiredModule(moduleModel, powerSupplyCount);
    }

    private IRequiredModule CreateCpuModule(ITargetModel targetModel)
    {
        var redundancyState = this.GetRedundancyState(targetModel);
        // The redundancy state is passed along with the target's identification when the CPU
        // identification is looked up.
        var cpuModuleIdentification = this.getNextoCpuIdentification.Execute(targetModel.DeviceIdentification, redundancyState);
        // Redundancy means two CPUs; Standard means one.
        var cpuModuleCount = redundancyState == TargetCpuFeatures.Redundancy ? 2 : 1;
        var moduleModel = this.hardwareFactory.CreateModuleModel(cpuModuleIdentification.Type, cpuModuleIdentification.Id, ModuleType.Cpu);

        return this.hardwareFactory.CreateRequiredModule(moduleModel, cpuModuleCount);
    }

    private TargetCpuFeatures GetRedundancyState(ITargetModel targetModel)
    {
        // Any target whose options lack Redundancy is treated as Standard.
        if (!targetModel.Options.Contains(TargetCpuFeatures.Redundancy))
        {
            return TargetCpuFeatures.Standard;
        }

        return TargetCpuFeatures.Redundancy;
    }
}
