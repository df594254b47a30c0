/*
 * Collects in one interface the services the diagram editor reaches for: wizard and target-profile
 * helpers, device and I/O configuration factories, Nexto system providers, licensing, message
 * storage, online access and the host engine with its managers. Consumers take this interface and
 * read the member they need, so one implementation supplies the whole set. Most members are
 * get-only properties, a handful of methods build objects or sequences on request, and several
 * properties are sequences holding every registered implementation of a contract. Adding a
 * dependency means adding a member here and to every class that implements the interface.
 */
namespace Evsatro.DiagramEditor
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.Core.Objects;
    using CodeBase.CommonInterfaces;
    using DependencyInjection.Services;
    using ChannelAddressAllocator;
    using DeviceService;
    using DeviceBinding.Mappings.Services;
    using License.OccurrenceRegistry;
    using OEMCustomizations;
    using OEMSettings;
    using _3S.ElreVia.OnlineUI;
    using Protocols;
    using Protocols.DataLocation;
    using Protocols.Diagnostic;
    using Protocols.PreventModification;
    using _3S.ElreVia.Refactoring;
    using NextoSet;
    using NextoSystem;
    using NextoSystem.Services;
    using Evsatro.Devices;
    using TargetWizard.Services;
    using Evsatro.DiagramEditor.FirmwareVersion;
    using Evsatro.DiagramEditor.IoMappings;
    using Evsatro.DiagramEditor.Licensing;
    using Evsatro.DiagramEditor.Licensing.Services;
    using Evsatro.DiagramEditor.MastertoolConnector.Services;
    using Evsatro.DiagramEditor.MessageBoxService;
    using Evsatro.DiagramEditor.Objects;
    using Evsatro.DiagramEditor.OemSettings;
    using Evsatro.DiagramEditor.Services.Mastertool.Versions;
    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.DiagramEditor.VickieDevices;
    using Evsatro.DiagramEditor.Wizard;
    using Evsatro.DiagramEditor.Wizard.Hardware;
    using Evsatro.DiagramEditor.Wizard.IoConfiguration;
    using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion;
    using Evsatro.DiagramEditor.Wizard.Services.PowerSupply;
    using Evsatro.DiagramEditor.Wizard.Services.Profile;
    using Evsatro.DiagramEditor.Wizard.Services.Rack;
    using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields;
    using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Services;
    using Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage;
    using Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Calculations;
    using Evsatro.DiagramEditor.Wizard.TargetProfile.Services;
    using NextoSystem.CpuConnectors.Services;
    using _3S.ElreVia.LicenseManagement;
    using _3S.ElreVia.OnlineCommands;
    using _3S.ElreVia.DeviceObject;

    /// <summary>
    /// No member has a setter, so consumers can't swap a service through this interface; whether a
    /// property returns one shared instance or a fresh one on each read is left to the
    /// implementation.
    /// </summary>
    public interface IDependencies
    {
        IAddTarget AddTarget { get; }
        IOpenWizardDialog OpenWizardDialog { get; }
        IIOFieldFactory IOFieldFactory { get; }
        IIOFieldViewModelFactory IOFieldViewModelFactory { get; }
        ICreateProject CreateProject { get; }
        /// <summary>
        /// Partly qualified names such as DeviceService.Services are looked up from the enclosing
        /// Evsatro.DiagramEditor namespace outward, so moving this interface or adding a same-named
        /// nested namespace can change which type they bind to.
        /// </summary>
        DeviceService.Services.ICreateMatchDeviceCriteria CreateMatchDeviceCriteria { get; }
        DeviceBinding.IDeviceAdapterFactory DeviceAdapterFactory { get; }
        /// <summary>
        /// The CdsObjectsHelper members name their sub-namespace in full, such as Editors, Devices,
        /// Objects, Pous, Dialogs, Gvls and Messages, because no using directive above imports
        /// them.
        /// </summary>
        CdsObjectsHelper.Editors.IDeviceEditorWrapperFactory DeviceEditorWrapperFactory { get; }
        CdsObjectsHelper.Devices.IDeviceHelper DeviceHelper { get; }
        CdsObjectsHelper.Devices.IDevicer Devicer { get; }

        /// <summary>
        /// Main access point for device manipulation.
        /// </summary>
        IDeviceRepository DeviceRepository { get; }

        CdsObjectsHelper.Editors.IEditorHelper EditorHelper { get; }
        CdsObjectsHelper.Objects.IFinderFactory FinderFactory { get; }
        IGetIoModulesLimit GetIoModulesLimit { get; }
        IGetMastertoolConnectorId GetMastertoolConnectorId { get; }
        IGetMastertoolVersion GetMastertoolVersion { get; }
        TargetWizard.Programs.Services.IGetProgramGroups GetPouGroups { get; }
        IGetOperationMode GetOperationMode { get; }
        IGetTargetProfileKindFrom GetTargetProfileKindFrom { get; }
        IGetTargetProfileNameFrom GetTargetProfileNameFrom { get; }
        IIoConfigurationManager IoConfigurationManager { get; }
        IRunScope RunScope { get; }
        IHardwareFactory HardwareFactory { get; }
        IGetRackCurrentService GetRackCurrentService { get; }
        IRackAndPowerCalculationService RackAndPowerCalculationService { get; }
        IModuleCollector ModuleRequirementCollector { get; }
        IGetNewestDeviceDescriptionByDeviceType GetNewestDeviceDescriptionByDeviceType { get; }
        CdsObjectsHelper.Pous.IIecLanguageResolver IecLanguageResolver { get; }
        ILicenseFeatures LicenseFeatures { get; }
        ILoadVersionsFile LoadVersionsFile { get; }
        IGetMastertoolStageFromFile GetMastertoolStageFromFile { get; }
        IIsFromNextoSystemTarget IsFromNextoSystemTarget { get; }
        IVersionConverter VersionConverter { get; }
        DeviceBinding.Mappings.IMappingVariableFactory MappingVariableFactory { get; }
        INextoDefaultProfileProvider NextoDefaultProfileProvider { get; }
        INextoDevicesManager NextoDevicesManager { get; }
        INextoNetworkExpansionsProvider NextoNetworkExpansionsProvider { get; }
        INextoPowerSupplyEntriesProvider NextoPowerSupplyEntriesProvider { get; }
        INextoProfilesProvider NextoProfilesProvider { get; }
        TargetWizard.ITargetWizardXmlUpdater TargetWizardXmlUpdater { get; }
        CdsObjectsHelper.Devices.IParameterHelper ParameterHelper { get; }
        IProfibusRedundancy ProfibusRedundancy { get; }
        IStoreListenDeviceBinding StoreListenDeviceBinding { get; }
        /// <summary>
        /// The only member of a plain type rather than a service; nothing here constrains it to be
        /// non-null or non-empty.
        /// </summary>
        string ProfileName { get; }
        /// <summary>
        /// The template replacers are exposed as sequences, so callers iterate every registered
        /// implementation and must handle a sequence holding none.
        /// </summary>
        IEnumerable<ICreatePousFromTemplateReplaceAll> CreatePousFromTemplateReplaceAll { get; }
        IEnumerable<ICreatePousFromTemplateReplaceLine> CreatePousFromTemplateReplaceLine { get; }
        IIoConfigurationFactory IoConfigurationFactory { get; }
        IIoConfigurationVickieFactory IoConfigurationVickieFactory { get; }
        IIoModuleModelFactory IoModuleModelFactory { get; }
        /// <summary>
        /// Typed as the concrete ProjectConstraintsVerifier class instead of an interface, so
        /// implementations must return that class or a subclass, and consumers depend on its public
        /// surface directly.
        /// </summary>
        ProjectConstraintsVerifier ProjectConstraintsVerifier { get; }
        IOccurrenceRegistryService OccurrenceRegistryService { get; }
        /// <summary>
        /// Library browser filters come as two sequences, by category and by device, and each may
        /// hold several registrations or none.
        /// </summary>
        IEnumerable<ILibraryBrowserFilterCategory> LibraryBrowserFilterCategories { get; }
        IEnumerable<ILibraryBrowserFilterDevice> LibraryBrowserFilterDevices { get; }
        ILocalTargetSettings LocalTargetSettings { get; }
        CdsObjectsHelper.Editors.IGroupEditorsManager GroupEditorsMgr { get; }
        IBehavioralHooks BehavioralHooks { get; }
        IIoModulesList IoModulesList { get; }
        /// <summary>
        /// Fully qualified to the host's message storage, a separate member from
        /// TargetWizardMessageStorage; a caller has to read from the store its messages were
        /// written to.
        /// </summary>
        _3S.ElreVia.Core.Messages.IMessageStorage MessageStorage { get; }
        TargetWizard.Messages.ITargetWizardMessageStorage TargetWizardMessageStorage { get; }
        INextoSetRepository NextoSetRepo { get; }
        IDiagramEditorService DiagramEditorService { get; }
        INextoModuleDescriptionService NextoModuleDescriptionService { get; }
        INextoRacksInformation NextoRacksInformation { get; }
        /// <summary>
        /// Numbered interface types such as IObjectManager12 expose only their own members and
        /// those they inherit; reaching members of another revision needs a cast, which can fail at
        /// run time.
        /// </summary>
        IObjectManager12 ObjectMgr { get; }
        IOEMSettingsManager OEMSettingsMgr { get; }
        IOemCommonFeatures OemFeatures { get; }
        IRedundantAreaAddressProvider RedundantAreaAddressProvider { get; }
        INextoRackModelsProvider NextoRackModelsProvider { get; }
        CdsObjectsHelper.Devices.Services.IGetNewestDeviceDescription GetNewestDeviceDescription { get; }
        IRedundantDeviceConstraints RedundantDeviceConstraints { get; }
        IStoreDiagnosticVariable StoreDiagnosticVariable { get; }
        IDataLocationUpdate DataLocationUpdate { get; }
        IPreventObjectModification PreventObjectModification { get; }
        IGetNextoCpuIdentification GetNextoCpuIdentification { get; }
        _3S.ElreVia.NavigatorControl.ICodeIndicatorService CodeIndicatorService { get; }
        INextoModuleService NextoModuleService { get; }
        /// <summary>
        /// Host types under _3S.ElreVia.Core are fully qualified because only its Objects
        /// sub-namespace is imported; the others would not resolve by short name.
        /// </summary>
        _3S.ElreVia.Core.TargetSettings.ITargetSettingsManager2 TargetSettingsManager { get; }

        /// <summary>
        /// Main access point
        /// </summary>
        _3S.ElreVia.Core.IEngine3 Engine { get; }
        /// <summary>
        /// LanguageModelMgr and OnlineMgr, like Engine, are host managers fixed to one numbered
        /// interface revision, with the same limits described for ObjectMgr.
        /// </summary>
        _3S.ElreVia.Core.LanguageModel.ILanguageModelManager21 LanguageModelMgr { get; }
        _3S.ElreVia.Core.Online.IOnlineManager8 OnlineMgr { get; }
        _3S.ElreVia.OnlineCommands.IOnlineScout OnlineScout { get; }
        IProjectInformationProvider ProjectInformationProvider { get; }
        /// <summary>
        /// Another concrete class type, like ProjectConstraintsVerifier, so an implementation can't
        /// return an unrelated type that merely offers the same members.
        /// </summary>
        CommandMonitor CommandMonitor { get; }
        _3S.ElreVia.Core.Views.IWinFormWrapper FrameForm { get; }
        CdsObjectsHelper.Dialogs.Services.IShowOpenFileDialog ShowOpenFileDialog { get; }
        IEventManager EventMgr { get; }
        _3S.ElreVia.Core.Options.IOptionStorage OptionStorage { get; }
        CdsObjectsHelper.Devices.IMatchDeviceFactory MatchDeviceFactory { get; }
        IMatchConnectorFactory MatchConnectorFactory { get; }
        IMatchLibraryFactory MatchLibraryFactory { get; }
        IDeviceConstraintsFactory DeviceConstraintsFactory { get; }
        ILibraryConstraintsFactory LibraryConstraintsFactory { get; }
        IObjectConstraintsFactory ObjectConstraintsFactory { get; }
        IOEMCustomizationService OEMCustomizationService { get; }
        IFirmwareVersionVerifier FirmwareVersionVerifier { get; }
        IRefactoringService RefactoringService { get; }
        IOnlineUIServices3 OnlineUIServices { get; }
        /// <summary>
        /// Like the other sequence members, callers should loop over every provider and treat an
        /// empty result as nothing to check.
        /// </summary>
        IEnumerable<INextoObjectRelationshipCheckProvider> NextoObjectRelationshipCheckProviders { get; }

        // ReSharper disable once InconsistentNaming
        IEnumerable<INextoDiagnosticProvider> NextoDiagnosticProvider { get; }

        IStorageFormat StorageFormat { get; }
        /// <summary>
        /// The global:: prefix forces lookup of ProjectUpdate from the root namespace, so a
        /// ProjectUpdate namespace nested under Evsatro.DiagramEditor can't capture the types of
        /// these three members.
        /// </summary>
        global::ProjectUpdate.ITargetUpdateInformationProvider TargetUpdateInfo { get; }
        IMessageBoxService GenericMessageBox { get; }
        IGetNextoCpuConnectorFrom GetNextoCpuConnectorFrom { get; }
        IRedundancyHelper RedundancyHelper { get; }
        IRunReferencedScope RunReferencedScope { get; }
        CdsObjectsHelper.Objects.IStubber Stubber { get; }
        CdsObjectsHelper.Devices.Values.IValueHandlerFactory ValueHandlerFactory { get; }
        global::ProjectUpdate.ITargetUpdateFilter TargetUpdateFilter { get; }
        TargetWizard.ITargetWizardMonitor TargetWizardMonitor { get; }
        TargetWizard.TargetPages.PageService.IWizardPageValueStoreFactory WizardPageValueStoreFactory { get; }
        /// <summary>
        /// Despite the List in its name this is an IEnumerable, so callers can enumerate it but
        /// can't index or add to it without copying.
        /// </summary>
        IEnumerable<IGetSpecialCableConfiguration> GetSpecialCableConfigurationList { get; }
        IEnumerable<ISupportsOemProfinetIntervalRules> SupportsOemProfinetIntervalRules { get; }
        IEnumerable<global::ProjectUpdate.ITargetUpdateConstraints> TargetUpdateConstraints { get; }

        /// <summary>
        /// Creates a new login service with a new internal scout.
        /// Dispose the login service afterward.
        /// </summary>
        ILoginService2 CreateLoginService();

        /// <returns>The provider to generate the LicensedSoftwareMetric Xml file.</returns>
        ILicensedSoftwareMetricProvider CreateLicensedSoftwareMetricProvider();

        /// <returns>The checkers, called on compile to verify the project.</returns>
        [Obsolete("Use \"IOnAfterCompileVerifier\" or \"IOnBeforeCompileVerifier\"")]
        IEnumerable<IProjectVerifier> CreateProjectVerifiers();

        /// <returns>The factories used to resolve different NextoSystem targets.</returns>
        IEnumerable<IIoConfigurationTargetProvider> TryCreateIoConfigurationTargetProviders();
        /// <summary>
        /// Declared as a method like the other Create members, so an implementation may build a new
        /// mapping updater on each call rather than hold one.
        /// </summary>
        IUpdateMappingVariables CreateUpdateMappings();

        /// <returns>All types of variables, that can be range mapped. The returned types must not be derived.</returns>
        IEnumerable<Type> TryGetMapRangeableTypes();

        CdsObjectsHelper.Objects.Services.IAddNewObjectToApplication AddNewObjectToApplication { get; }
        CdsObjectsHelper.Gvls.Services.IAddNewGvlToProject AddNewGvlToProject { get; }
        /// <summary>
        /// Unshared: each call gives a messager of its own.
        /// </summary>
        CdsObjectsHelper.Messages.IMessager CreateMessager();

        /// <summary>
        /// A property, unlike CreateMessager, so all callers can reach the same factory even though
        /// messagers are not shared.
        /// </summary>
        CdsObjectsHelper.Messages.IMessageFactory MessageFactory { get; }

        /// <summary>
        /// Verifications here binds to the Evsatro.DiagramEditor.Verifications namespace found in
        /// the enclosing namespace, the same one the using directives import.
        /// </summary>
        Verifications.SoftwareMetrics.Messages.IMetricsMessageCategory MetricsMessageCategory { get; }
    }
}
