/*
 * Creates the wizard pages from one Nexto wizard page service and returns them as an enumerable.
 */
using TargetWizard.TargetPages;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;
using System.Collections.Generic;

namespace Evsatro.DiagramEditor.Wizard.TargetPages
{
    public interface INextoWizardPageFactory
    {
        IEnumerable<IWizardPage> CreatePages(INextoWizardPageService wizardPageService);
    }
}
