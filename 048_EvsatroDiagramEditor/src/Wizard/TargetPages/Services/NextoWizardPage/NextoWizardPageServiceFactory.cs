/*
 * Builds the NextoWizardPageService for one target model. The service is made from the model
 * itself, the IO module limit computed for that model, the error collection of the surrounding
 * wizard page service and a fresh store of required modules.
 */
namespace Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

using CommunityToolkit.Diagnostics;
using TargetWizard.TargetPages.PageService;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Services;

internal class NextoWizardPageServiceFactory : INextoWizardPageServiceFactory
{
    private readonly IGetIoModulesLimit getIoModulesLimit;
    private readonly IWizardPageValueStoreFactory wizardPageValueStoreFactory;

    /// <summary>
    /// The parameterless constructor takes both dependencies from AP.Deps; the other constructor
    /// rejects null for either one.
    /// </summary>
    public NextoWizardPageServiceFactory()
        : this(AP.Deps.GetIoModulesLimit,
            AP.Deps.WizardPageValueStoreFactory)
    {
    }

    public NextoWizardPageServiceFactory(
        IGetIoModulesLimit getIoModulesLimit,
        IWizardPageValueStoreFactory wizardPageValueStoreFactory)
    {
        Guard.IsNotNull(getIoModulesLimit, nameof(getIoModulesLimit));
        Guard.IsNotNull(wizardPageValueStoreFactory, nameof(wizardPageValueStoreFactory));

        this.getIoModulesLimit = getIoModulesLimit;
        this.wizardPageValueStoreFactory = wizardPageValueStoreFactory;
    }

    public INextoWizardPageService Create(
        TargetWizard.TargetModels.ITargetModel targetModel,
        IWizardPageService wizardPageService)
    {
        Guard.IsNotNull(targetModel, nameof(targetModel));
        Guard.IsNotNull(wizardPageService, nameof(wizardPageService));

        // Errors are taken from the given page service, and a new required-module store is created
        // on each call.
        var errors = wizardPageService.Errors;
        var ioModulesLimit = this.getIoModulesLimit.Execute(targetModel);
        var requiredModulesList = this.wizardPageValueStoreFactory.Create<IRequiredModule>();

        return new NextoWizardPageService(
            targetModel,
            ioModulesLimit,
            errors,
            requiredModulesList);
    }
}
