/*
 * Supplies wizard pages only for targets whose device identification matches the Nexto target
 * look. It wraps the general page service in a Nexto one and has the page factory build the pages.
 * It then drops any Nexto page that declines to be added. Pages that do not implement the Nexto
 * page interface pass through unfiltered.
 */
using System.Collections.Generic;
using CodeObject;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using NextoSet;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages;
using TargetWizard.TargetPages.PageService;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

namespace Evsatro.DiagramEditor.Wizard.TargetPages;

[TypeGuid("{50E38053-A493-4C8A-8FF8-703DC0924850}")]
internal class NextoWizardPagesProvider : IWizardPagesProvider
{
	private readonly IDeviceLook nextoTargetLook;

	private readonly INextoWizardPageFactory wizardPageFactory;

	private readonly INextoWizardPageServiceFactory wizardPageServiceFactory;

	/// <summary>
	/// The parameterless constructor wires in the application's Nexto system and the default
	/// factories; the other constructor accepts substitutes.
	/// </summary>
	public NextoWizardPagesProvider()
		: this(Evsatro.DiagramEditor.AP.NextoSystem, new NextoWizardPageFactory(), new NextoWizardPageServiceFactory())
	{
	}

	public NextoWizardPagesProvider(INextoSet nextoSystem, INextoWizardPageFactory wizardPageFactory, INextoWizardPageServiceFactory wizardPageServiceFactory)
	{
		Guard.IsNotNull(nextoSystem, "nextoSystem");
		Guard.IsNotNull(wizardPageFactory, "wizardPageFactory");
		Guard.IsNotNull(wizardPageServiceFactory, "wizardPageServiceFactory");

		// Only the target look is kept from the Nexto system, and it is read once, at
		// construction.
		nextoTargetLook = nextoSystem.Looks.Target;
		this.wizardPageFactory = wizardPageFactory;
		this.wizardPageServiceFactory = wizardPageServiceFactory;
	}

	public IEnumerable<IWizardPage> GetPages(ITargetModel targetModel, IWizardPageService wizardPageService)
	{
		// Because this is an iterator, these guards run when enumeration starts, not when GetPages
		// is called.
		Guard.IsNotNull(targetModel, "targetModel");
		Guard.IsNotNull(wizardPageService, "wizardPageService");

		if (!nextoTargetLook.IsDevice(targetModel.DeviceIdentification))
		{
			// A target that does not match gets an empty sequence, not null.
			yield break;
		}

		// The service and the pages are created again on each enumeration of the result.
		INextoWizardPageService nextoWizardPageService = wizardPageServiceFactory.Create(targetModel, wizardPageService);
		IEnumerable<IWizardPage> pages = wizardPageFactory.CreatePages(nextoWizardPageService);
		foreach (IWizardPage item in pages)
		{
			INextoWizardPage nextoWizardPage = item as INextoWizardPage;
			if (nextoWizardPage == null || nextoWizardPage.IsAddToWizard())
			{
				yield return item;
			}
		}
	}
}
