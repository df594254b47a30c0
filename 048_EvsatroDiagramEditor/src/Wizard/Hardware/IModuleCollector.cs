/*
 * Gathers the required modules for a wizard page service, taking into account the chosen power
 * supply identification and whether that supply is redundant.
 */
using _3S.ElreVia.Core.Device;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    public interface IModuleCollector
    {
        IList<IRequiredModule> Collect(INextoWizardPageService wizardPageService, IDeviceIdentification powerSupplyIdentification, bool isPowerSupplyRedundant);
    }
}
