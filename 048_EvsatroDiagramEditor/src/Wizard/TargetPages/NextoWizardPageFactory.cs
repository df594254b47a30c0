/*
 * Builds the fixed list of Nexto wizard pages. Three pages share the page service, and the profile
 * page gets only its target model. The array order is the order in which the pages are returned.
 */
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetPages;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages;
using Evsatro.DiagramEditor.Wizard.TargetPages.NetworkExpansionWizardPage;
using Evsatro.DiagramEditor.Wizard.TargetPages.ProjectProfileWizardPage;
using Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

namespace Evsatro.DiagramEditor.Wizard.TargetPages;

public class NextoWizardPageFactory : INextoWizardPageFactory
{
	public IEnumerable<IWizardPage> CreatePages(INextoWizardPageService wizardPageService)
	{
		// The guard throws before any page is built, because the target model is read from the
		// service.
		Guard.IsNotNull(wizardPageService, "wizardPageService");

		var targetModel = wizardPageService.TargetModel;

		// A new array and new page instances are made on every call.
		return new IWizardPage[]
		{
			new NetworkExpansionPage(wizardPageService),
			new IOConfigurationWizardPage(wizardPageService),
			new RackAndPowerPage(wizardPageService),
			new ProjectProfilePage(targetModel)
		};
	}
}
