using System.Collections.Generic;
using _3S.ElreVia.Core.Views;

namespace TargetWizard
{
    /// <summary>
    /// The services of the platform and the plug-ins the wizard uses.
    /// </summary>
    internal interface IDependencies
    {
        CdsObjectsHelper.Devices.Services.IAddNewDeviceToProject AddNewDeviceToProject { get; }
        TargetWizard.Services.IAddTarget AddTarget { get; }
        DeviceService.Services.ICreateMatchDeviceCriteria CreateMatchDeviceCriteria { get; }
        _3S.ElreVia.Core.IEngine Engine { get; }
        TargetWizard.Programs.Services.IGetIecLanguages GetLanguages { get; }
        TargetWizard.Programs.Services.IGetProgramGroups GetPouGroups { get; }
        TargetWizard.Programs.Services.IIecLanguages IecLanguages { get; }
        OEMSettings.IOEMSettingsManager OEMSettingsManager { get; }
        _3S.ElreVia.Core.Objects.IObjectManager ObjectMgr { get; }
        _3S.ElreVia.Core.Options.IOptionStorage OptionStorage { get; }
        DependencyInjection.Services.IRunReferencedScope RunReferencedScope { get; }
        DependencyInjection.Services.IRunScope RunScope { get; }
        TargetWizard.TargetPages.SelectTargetPage.Factories.ITargetInfoFactory TargetInfoFactory { get; }
        TargetWizard.TargetPages.SelectTargetPage.Factories.ITargetWizardEntriesFactory TargetWizardEntriesFactory { get; }
        TargetWizard.Messages.ITargetWizardMessageStorage TargetWizardMessageStorage { get; }
        TargetWizard.Options.ITargetWizardOptions TargetWizardOptions { get; }
        ITargetWizardXmlMonitorSetting TargetWizardXmlMonitorSetting { get; }
        ITargetWizardXmlUpdater TargetWizardXmlUpdater { get; }
        TargetWizard.TargetPages.PageService.IWizardPageValueStoreFactory WizardPageValueStoreFactory { get; }
        TargetWizard.Fieldbuses.IWizardFieldbusManager WizardFieldbusManager { get; }
        _3S.ElreVia.Core.Messages.IMessageStorage MessageStorage { get; }
        _3S.ElreVia.Core.Messages.IMessageCategory MessageCategory { get; }
        IEnumerable<TargetWizard.TargetModels.ITargetWizardModelsInitializer> TryCreateTargetWizardModelsInitializers();
        IEnumerable<TargetWizard.Fieldbuses.IWizardFieldbusProvider> TryCreateWizardFieldbusProviders();
        IEnumerable<TargetWizard.TargetPages.IWizardPagesProvider> TryCreateWizardPagesProviders();
        CdsObjectsHelper.Objects.IFinderFactory FinderFactory { get; }
        CdsObjectsHelper.Editors.IGroupEditorsManager GroupEditorsManager { get; }
        CdsObjectsHelper.Pous.Services.IAddNewPouToProject AddNewPouToProject { get; }
        CdsObjectsHelper.Tasks.Service.IAddNewTaskConfigToProject AddNewTaskConfigToProject { get; }
        CdsObjectsHelper.Tasks.Service.IAddNewTaskToProject AddNewTaskToProject { get; }
        IWinFormWrapper FrameForm { get; }
    }
}
