/*
 * Declares a step that gathers required modules from a wizard page service, given a power supply
 * identification and a redundancy flag. The result has the same type that IBuildHardware.Execute
 * takes as its requiredModules input.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Services
{
    public interface ICollectModules
    {
        IList<IRequiredModule> Execute(INextoWizardPageService wizardPageService,
            IDeviceIdentification powerSupplyIdentification,
            bool isPowerSupplyRedundant);
    }
}
