/*
 * Gathers every module the rack wizard has to place, in a fixed order: an optional power supply,
 * the CPU, then the modules stored under the Network and IoConfig keys of the page's required
 * module service. The hardware factory builds the power supply and CPU models, and each gets a
 * count of 2 when its redundancy choice is set.
 */
namespace Evsatro.DiagramEditor.Wizard.Hardware;

using System.Collections.Generic;

using CommunityToolkit.Diagnostics;

using OEMSettings;

using TargetWizard.TargetPages.PageService;

using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

using NextoSet;

using NextoSystem.Services;

[TypeGuid("{2C8ADBE2-1052-487F-AD06-60539BE10724}")]
public class ModuleCollector : IModuleCollector
{
    private readonly IHardwareFactory hardwareFactory;
    private readonly IGetNextoCpuIdentification nextoCpuService;

    public ModuleCollector()
        : this(Deps.HardwareFactory, Deps.GetNextoCpuIdentification)
    {
    }

    public ModuleCollector(IHardwareFactory hardwareFactory, IGetNextoCpuIdentification nextoCpuService)
    {
        Guard.IsNotNull(hardwareFactory);
        Guard.IsNotNull(nextoCpuService);

        this.hardwareFactory = hardwareFactory;
        this.nextoCpuService = nextoCpuService;
    }

    /// <inheritdoc />
    public IList<IRequiredModule> Collect(INextoWizardPageService wizardPageService, IDeviceIdentification powerSupplyIdentification, bool isPowerSupplyRedundant)
    {
        var modules = new List<IRequiredModule>();

        var targetModel = wizardPageService.TargetModel;
        var requiredModuleService = wizardPageService.RequiredModules;

        // Without a power supply identification the list starts with the CPU, and the context
        // factory then assumes a default power supply.
        if (powerSupplyIdentification is not null)
        {
            modules.Add(CreatePowerSupplyModule(powerSupplyIdentification, isPowerSupplyRedundant));
        }

        modules.Add(CreateCpuModule(targetModel));

        // Retrieved lists are appended as returned, so their order is kept after the CPU.
        modules.AddRange(requiredModuleService.Retrieve("Network"));
        modules.AddRange(requiredModuleService.Retrieve("IoConfig"));

        return modules;
    }

    private IRequiredModule CreatePowerSupplyModule(IDeviceIdentification powerSupplyIdentification, bool isPowerSupplyRedundant)
    {
        var type = powerSupplyIdentification.Type;
        var id = powerSupplyIdentification.Id;
        // Example: a redundant power supply yields one required module with count 2, not two
        // entries.
        var count = isPowerSupplyRedundant ? 2 : 1;

        var module = this.hardwareFactory.CreateModuleModel(type, id, ModuleType.PowerSupply);

        return this.hardwareFactory.CreateRequiredModule(module, count);
    }

    private IRequiredModule CreateCpuModule(TargetWizard.TargetModels.ITargetModel targetModel)
    {
        var redundancyState = GetRedundancyState(targetModel);
        // The redundancy state is passed into the CPU lookup, so the identification depends on it
        // as well as on the target's device identification.
        var identification = this.nextoCpuService.Execute(targetModel.DeviceIdentification, redundancyState);
        var count = redundancyState == TargetCpuFeatures.Redundant ? 2 : 1;
        var module = this.hardwareFactory.CreateModuleModel(identification.Type, identification.Id, ModuleType.Cpu);

        return this.hardwareFactory.CreateRequiredModule(module, count);
    }

    private TargetCpuFeatures GetRedundancyState(TargetWizard.TargetModels.ITargetModel targetModel)
    {
        // Only the Redundant option matters; a target with any other options gives None.
        if (!targetModel.Options.Contains(TargetCpuFeatures.Redundant))
        {
            return TargetCpuFeatures.None;
        }

        return TargetCpuFeatures.Redundant;
    }
}
