namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Services;

using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Device;
using CommunityToolkit.Diagnostics;
using DevicesShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

/// <summary>
/// Presents an object for distributing modules.
/// </summary>
public class DistributeModules : IDistributeModules
{
    private readonly IBuildHardware buildHardware;
    private readonly ICollectModules collectModules;

    /// <summary>
    /// Initializes a new instance of the <see cref="DistributeModules"/> class.
    /// </summary>
    /// <param name="buildHardware">Represents an object of <see cref="IBuildHardware"/> type.</param>
    /// <param name="collectModules">Represents an object of <see cref="ICollectModules"/> type.</param>
    public DistributeModules(IBuildHardware buildHardware, ICollectModules collectModules)
    {
        Guard.IsNotNull(buildHardware);
        Guard.IsNotNull(collectModules);

        this.buildHardware = buildHardware;
        this.collectModules = collectModules;
    }

    /// <inheritdoc/>
    public IList<IRequiredRack> Execute(INextoWizardPageService wizardPageService, IRackBase rackBase, IDeviceIdentification? powerSupplyIdentification, bool isPowerSupplyRedundant)
    {
        Guard.IsNotNull(wizardPageService);
        Guard.IsNotNull(rackBase);

        var targetIdentification = wizardPageService.TargetModel.DeviceIdentification;
        // Modules are collected first, so the rack layout always reflects the current contents of
        // the page stores.
        var requiredModules = this.collectModules.Execute(wizardPageService, powerSupplyIdentification, isPowerSupplyRedundant);

        return this.buildHardware.Execute(targetIdentification, rackBase, powerSupplyIdentification, isPowerSupplyRedundant, requiredModules);
    }
}
