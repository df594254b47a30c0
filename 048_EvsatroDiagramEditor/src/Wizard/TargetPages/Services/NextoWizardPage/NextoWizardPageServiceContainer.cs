/*
 * Holds one INextoWizardPageService, built by Initialize and read through NextoWizardPageService.
 * Initialize must be called exactly once before the property is used. Reading the property first,
 * or initializing a second time, throws InvalidOperationException. The service is built from the
 * target model, the IO module limit computed for that target, the page service's error store and a
 * new required-module value store.
 */
namespace Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

using System;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.PageService;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Services;

/// <summary>
/// Presents a container for the <see cref="INextoWizardPageService"/>.
/// </summary>
internal class NextoWizardPageServiceContainer : INextoWizardPageServiceContainer
{
    private readonly IGetIoModulesLimit getIoModulesLimit;
    private readonly IWizardPageValueStoreFactory wizardPageValueStoreFactory;
    /// <summary>
    /// Null until Initialize runs, and never replaced afterwards.
    /// </summary>
    private INextoWizardPageService? nextoWizardPageService;

    /// <summary>
    /// Initializes a new instance of the <see cref="NextoWizardPageServiceContainer"/> class.
    /// </summary>
    /// <param name="getIoModulesLimit">Represents an object of <see cref="IGetIoModulesLimit"/> type.</param>
    /// <param name="wizardPageValueStoreFactory">Represents an object of <see cref="IWizardPageValueStoreFactory"/> type.</param>
    public NextoWizardPageServiceContainer(IGetIoModulesLimit getIoModulesLimit, IWizardPageValueStoreFactory wizardPageValueStoreFactory)
    {
        Guard.IsNotNull(getIoModulesLimit);
        Guard.IsNotNull(wizardPageValueStoreFactory);

        this.getIoModulesLimit = getIoModulesLimit;
        this.wizardPageValueStoreFactory = wizardPageValueStoreFactory;
    }

    /// <inheritdoc/>
    public INextoWizardPageService NextoWizardPageService => this.nextoWizardPageService ?? throw new InvalidOperationException("The service has not been initialized.");

    /// <inheritdoc/>
    public void Initialize(ITargetModel targetModel, IWizardPageService wizardPageService)
    {
        Guard.IsNotNull(targetModel);
        Guard.IsNotNull(wizardPageService);

        // A second call is rejected rather than replacing the service already handed out.
        if (this.nextoWizardPageService != null)
        {
            throw new InvalidOperationException("The service already has been initialized.");
        }

        var errorValueStore = wizardPageService.Errors;
        var ioModulesLimit = this.getIoModulesLimit.Execute(targetModel);
        // Each initialization gets its own store from the factory, typed for required modules.
        var requiredModulesValueStore = this.wizardPageValueStoreFactory.Create<IRequiredModule>();

        this.nextoWizardPageService = new NextoWizardPageService(targetModel, ioModulesLimit, errorValueStore, requiredModulesValueStore);
    }
}
