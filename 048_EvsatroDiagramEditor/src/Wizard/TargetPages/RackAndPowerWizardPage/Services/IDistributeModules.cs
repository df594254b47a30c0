/*
 * Declares a step that turns a wizard page service, a rack base, a power supply identification and
 * a redundancy flag into a list of required racks. This is the same result type that
 * IBuildHardware.Execute returns.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using DevicesShapeControllers.DevicesBase;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Services
{
    public interface IDistributeModules
    {
        IList<IRequiredRack> Execute(INextoWizardPageService wizardPageService,
            IRackBase rackBase,
            IDeviceIdentification powerSupplyIdentification,
            bool isPowerSupplyRedundant);
    }
}
