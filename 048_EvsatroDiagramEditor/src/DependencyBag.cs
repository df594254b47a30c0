namespace Evsatro.DiagramEditor
{
    using _3S.ElreVia.CFCObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.ComponentModel;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Online;
    using _3S.ElreVia.Core.Options;
    using _3S.ElreVia.Core.Simulation;
    using _3S.ElreVia.Core.TargetSettings;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.LibManObject;
    using _3S.ElreVia.NavigatorControl;
    using _3S.ElreVia.OnlineCommands;
    using _3S.ElreVia.OnlineUI;
    using _3S.ElreVia.Refactoring;
    using _3S.ElreVia.SafetySupport;

    using CdsObjectsHelper;
    using CdsObjectsHelper.Editors;
    using CdsObjectsHelper.Devices;

    using CodeBase.CommonInterfaces;

    using CommandBase;

    using DeviceService;

    using License;
    using License.OccurrenceRegistry;

    using NextoSet;

    using OemSettings;

    using OEMCustomizations;

    using OEMSettings;

    using Protocols.DataLocation;
    using Protocols.Diagnostic;
    using Protocols.PreventModification;

    using Utilities;

    using Evsatro.Devices;
    using Evsatro.DiagramEditor.IoMappings;
    using Evsatro.DiagramEditor.MessageBoxService;
    using Evsatro.DiagramEditor.Objects;
    using Evsatro.DiagramEditor.Verifications;
    using Evsatro.DiagramEditor.Wizard.IoConfiguration;

    /// <summary>
    /// The dependency bag.
    /// </summary>
    internal class DependencyBag : IDependencyInjectable
    {
        /// <summary>
        /// Gets the create pous from template replace all provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<ICreatePousFromTemplateReplaceAll>
            CreatePousFromTemplateReplaceAllProvider { get; private set; }

        /// <summary>
        /// Gets the create pous from template replace line provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<ICreatePousFromTemplateReplaceLine>
            CreatePousFromTemplateReplaceLineProvider { get; private set; }

        /// <summary>
        /// Gets the cfc connection provider.
        /// </summary>
        [InjectSpecificInstance("{5ae2e111-ecff-4a21-b647-2d4da63f8db7}")]
        public ISingleInstanceProvider<ICFCConnection> CFCConnectionProvider { get; private set; }

        /// <summary>
        /// Gets the io configuration target providers provider.
        /// </summary>
        [InjectMultipleInstances(Optional = true)]
        public IMultipleInstancesProvider<IIoConfigurationTargetProvider> IoConfigurationTargetProvidersProvider
        {
            // Optional multiple-instance injection, so the set may be empty when no target
            // provider is installed; code using it must handle zero items.
            get;
            private set;
        }

        /// <summary>
        /// Gets the io configuration factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IIoConfigurationFactory> IoConfigurationFactoryProvider
        {
            // Shared single instance: every consumer gets the same factory object, so any state it
            // holds is seen by all of the diagram editor.
            get;
            private set;
        }

        /// <summary>
        /// Gets the device mgr provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceManager> DeviceMgrProvider { get; private set; }

        /// <summary>
        /// Gets the io configuration vickie factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IIoConfigurationVickieFactory> IoConfigurationVickieFactoryProvider { get; private set; }

        /// <summary>
        /// Gets the manual mapping blockers provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<IManualMappingBlocker> ManualMappingBlockersProvider { get; private set; }

        /// <summary>
        /// Gets the library browser filter categories provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<ILibraryBrowserFilterCategory> LibraryBrowserFilterCategoriesProvider { get; private set; }

        /// <summary>
        /// Gets the library browser filter devices provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<ILibraryBrowserFilterDevice> LibraryBrowserFilterDevicesProvider { get; private set; }

        /// <summary>
        /// Gets the profile constraints provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true)]
        public ISharedMultipleInstancesProvider<IProfileConstraintsProvider> ProfileConstraintsProvider { get; private set; }

        /// <summary>
        /// Gets the project verifiers provider.
        /// </summary>
        [InjectMultipleInstances()]
        public IMultipleInstancesProvider<IProjectVerifier> ProjectVerifiersProvider { get; private set; }

        /// <summary>
        /// Gets the project constraints verifier provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ProjectConstraintsVerifier> ProjectConstraintsVerifierProvider
        {
            // Injected as a shared instance of the concrete verifier type rather than an
            // interface, so replacing that class changes what is injected here.
            get;
            private set;
        }

        /// <summary>
        /// Gets the project update constraints provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<IProjectUpdateConstraintsProvider> ProjectUpdateConstraintsProvider
        {
            // Optional, so this provider may hold no update constraints; callers should treat an
            // empty set as having no extra rules.
            get;
            private set;
        }

        /// <summary>
        /// Gets the occurrence registry service provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOccurrenceRegistryService> OccurrenceRegistryServiceProvider { get; private set; }

        /// <summary>
        /// Gets the oem common features provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOemCommonFeatures> OemCommonFeaturesProvider { get; private set; }

        /// <summary>
        /// Gets the diagram editor service provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDiagramEditorService> DiagramEditorServiceProvider { get; private set; }

        /// <summary>
        /// Gets the oem settings mgr provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOEMSettingsManager> OEMSettingsMgrProvider { get; private set; }

        /// <summary>
        /// Gets the group editors mgr provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IGroupEditorsManager> GroupEditorsMgrProvider { get; private set; }

        /// <summary>
        /// Gets the behavioral hooks.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IBehavioralHooks> BehavioralHooks { get; private set; }

        /// <summary>
        /// Gets the engine provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine2> EngineProvider { get; private set; }

        /// <summary>
        /// Gets the event manager provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEventManager> EventManagerProvider { get; private set; }

        /// <summary>
        /// Gets the io modules list provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IIoModulesList> IoModulesListProvider { get; private set; }

        /// <summary>
        /// Gets the license info provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILicenseInfo> LicenseInfoProvider { get; private set; }

        /// <summary>
        /// Gets the message storage provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }

        /// <summary>
        /// Gets the nexto set repository provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<INextoSetRepository> NextoSetRepositoryProvider { get; private set; }

        /// <summary>
        /// Gets the nexto module description service provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<INextoModuleDescriptionService> NextoModuleDescriptionServiceProvider { get; private set; }

        /// <summary>
        /// Gets the nexto rack information provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<INextoRacksInformation> NextoRackInformationProvider { get; private set; }

        /// <summary>
        /// Gets the object helper provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectHelper> ObjectHelperProvider { get; private set; }

        /// <summary>
        /// Gets the object mgr provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager12> ObjectMgrProvider { get; private set; }

        /// <summary>
        /// Gets the target settings provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ITargetSettingsManager2> TargetSettingsProvider { get; private set; }

        /// <summary>
        /// Gets the store diagnostic variable provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IStoreDiagnosticVariable> StoreDiagnosticVariableProvider { get; private set; }

        /// <summary>
        /// Gets the command monitor provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<CommandMonitor> CommandMonitorProvider { get; private set; }

        /// <summary>
        /// Gets the data location update provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDataLocationUpdate> DataLocationUpdateProvider { get; private set; }

        /// <summary>
        /// Gets the option storage provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

        /// <summary>
        /// Gets the match device factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMatchDeviceFactory> MatchDeviceFactoryProvider { get; private set; }

        /// <summary>
        /// Gets the match connector factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMatchConnectorFactory> MatchConnectorFactoryProvider { get; private set; }

        /// <summary>
        /// Gets the match library factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMatchLibraryFactory> MatchLibraryFactoryProvider { get; private set; }

        /// <summary>
        /// Gets the device constraints factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceConstraintsFactory> DeviceConstraintsFactoryProvider { get; private set; }

        /// <summary>
        /// Gets the device constraints service provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IDeviceConstraintsService> DeviceConstraintsServiceProvider { get; private set; }

        /// <summary>
        /// Gets the language model mgr provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILanguageModelManager21> LanguageModelMgrProvider { get; private set; }

        /// <summary>
        /// Gets the language model service provider provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILMServiceProvider> LanguageModelServiceProviderProvider { get; private set; }

        /// <summary>
        /// Gets the library constraints factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILibraryConstraintsFactory> LibraryConstraintsFactoryProvider { get; private set; }

        /// <summary>
        /// Gets the library loader provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ILibraryLoader6> LibraryLoaderProvider { get; private set; }

        /// <summary>
        /// Gets the login service provider.
        /// </summary>
        [InjectSpecificInstance("{560cff22-3aab-4707-853d-91b6d702c666}")]
        public ISingleInstanceProvider<ILoginService2> LoginServiceProvider { get; private set; }

        /// <summary>
        /// Gets the message service with keys provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageServiceWithKeys> MessageServiceWithKeysProvider { get; private set; }

        /// <summary>
        /// Gets the object constraints factory provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectConstraintsFactory> ObjectConstraintsFactoryProvider { get; private set; }

        /// <summary>
        /// Gets the online mgr provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineManager8> OnlineMgrProvider { get; private set; }

        /// <summary>
        /// Gets the online scout provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineScout> OnlineScoutProvider { get; private set; }

        /// <summary>
        /// Gets the refactoring service provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IRefactoringService> RefactoringServiceProvider { get; private set; }

        /// <summary>
        /// Gets the online ui services provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOnlineUIServices3> OnlineUIServicesProvider { get; private set; }

        /// <summary>
        /// Gets the prevent object modification provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IPreventObjectModification> PreventObjectModificationProvider
        {
            // Shared with every other component that asks for it, so modification locks set
            // through this service apply project-wide.
            get;
            private set;
        }

        /// <summary>
        /// Gets the code indicator service.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<ICodeIndicatorService> CodeIndicatorService
        {
            // Not marked optional, so injection of the whole bag fails if no code indicator
            // service is registered.
            get;
            private set;
        }

        /// <summary>
        /// Gets the nexto object relationship check providers provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true)]
        public ISharedMultipleInstancesProvider<INextoObjectRelationshipCheckProvider>
            NextoObjectRelationshipCheckProvidersProvider { get; private set; }

        /// <summary>
        /// Gets the oem customization service.
        /// </summary>
        [InjectSingleInstance(Shared = true, Optional = true)]
        public ISharedSingleInstanceProvider<IOEMCustomizationService> OEMCustomizationService { get; private set; }

        /// <summary>
        /// Gets the storage format provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IStorageFormat> StorageFormatProvider { get; private set; }

        /// <summary>
        /// Gets the generic message box provider.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IMessageBoxService> GenericMessageBoxProvider { get; private set; }

        /// <summary>
        /// Gets the nexto diagnostic provider.
        /// </summary>
        [InjectMultipleInstances(Shared = true, Optional = true)]
        public ISharedMultipleInstancesProvider<INextoDiagnosticProvider> NextoDiagnosticProvider { get; private set; }

        /// <summary>
        /// Gets the frame form proxy.
        /// </summary>
        [InjectFrameForm]
        public IWinFormWrapperProxy FrameFormProxy { get; private set; }

        /// <summary>
        /// Gets the profile information.
        /// </summary>
        [InjectActiveProfile]
        public IProfileInformation ProfileInformation { get; private set; }

        /// <summary>
        /// The injection complete.
        /// </summary>
        public void InjectionComplete()
        {
        }
    }
}
