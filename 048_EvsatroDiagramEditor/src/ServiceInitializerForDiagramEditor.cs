/*
 * Registers the diagram editor's services into the dependency injection builder handed to
 * Initialize, in four passes on the same builder: transient, scoped and singleton registrations,
 * then tag-specific finder and module helpers. Within a lifetime chain, each AddAs<T>() names a
 * contract, and the Service<X>() calls after it, up to the next AddAs or Add, list implementations
 * of that contract, so one contract can carry several actions, verifications or strategies.
 * Add<TContract, TImpl>() binds one implementation. The lambda forms return an object built on the
 * spot or one already held elsewhere, mostly a member of AP.Deps.
 */
using Evsatro.DiagramEditor.CpuConnectors;
using Evsatro.DiagramEditor.Licensing;
// using Evsatro.DiagramEditor.Licensing.Verifications; no file declares this namespace and nothing below is taken from it.
using Evsatro.DiagramEditor.MastertoolConnector;
using Evsatro.DiagramEditor.MastertoolConnector.Services;
using Evsatro.DiagramEditor.NextoFeatures;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.DiagramEditor.ProjectUpdate.Actions;
using Evsatro.DiagramEditor.ProjectUpdate.Confirmations;
using Evsatro.DiagramEditor.ProjectUpdate.Services;
using Evsatro.DiagramEditor.Services.ConfigurationTask;
// using Evsatro.DiagramEditor.Services.CpuModuleTypeProvider; no file declares this namespace and nothing below is taken from it.
using Evsatro.DiagramEditor.Services.Mastertool.Versions;
using Evsatro.DiagramEditor.Specials.SpecialVariables.Actions;
using Evsatro.DiagramEditor.TargetProfile.Actions;
// using Evsatro.DiagramEditor.TargetProfile.Services; no file declares this namespace and nothing below is taken from it.
using Evsatro.DiagramEditor.Verifications.ConfigurationTask;
using Evsatro.DiagramEditor.Verifications.COM;
using Evsatro.DiagramEditor.Verifications.EthernetExpansions;
using Evsatro.DiagramEditor.Verifications.ProfibusExpansions;
using Evsatro.DiagramEditor.Verifications.SoftwareMetrics;
using Evsatro.DiagramEditor.Verifications.SoftwareMetrics.Strategies;
using Evsatro.DiagramEditor.VickieDevices;
using Evsatro.DiagramEditor.RenrabexDevices.Services;
using Evsatro.DiagramEditor.Wizard;
using Evsatro.DiagramEditor.Wizard.Actions;
using Evsatro.DiagramEditor.Wizard.Programs;
using Evsatro.DiagramEditor.Wizard.Programs.Services;
using Evsatro.DiagramEditor.Wizard.Services.Objects;
using Evsatro.DiagramEditor.Wizard.Services.Profile;
using Evsatro.DiagramEditor.Wizard.Services.Rack;
using Evsatro.DiagramEditor.Wizard.TargetProfile;
using Evsatro.DiagramEditor.Wizard.TargetProfile.Services;
using Evsatro.DiagramEditor.Wizard.Tasks;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using DependencyInjection;
// using _3S.ElreVia.DeviceObject.Managers; no file declares this namespace and nothing below is taken from it.
// using _3S.ElreVia.DeviceObject.Managers.FilterService.Device; no file declares this namespace and nothing below is taken from it.
using NextoSet;
using ILocalTargetSettings = Evsatro.DiagramEditor.ILocalTargetSettings;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Holds no fields, so it keeps nothing between calls; all of its work happens inside
    /// Initialize, against the builder it is handed.
    /// </summary>
    [TypeGuid("{4DAED66F-8457-4C74-AB37-18FC5B8873D1}")]
    class ServiceInitializerForDiagramEditor : IServiceInitializer
    {
        /// <summary>
        /// Transient entries yield a new object on each resolution, scoped entries one object per
        /// scope, and singletons one object for the provider. For lambdas that only return an
        /// AP.Deps property, the lifetime decides how often that property is read, not how the
        /// object behind it lives.
        /// </summary>
        public void Initialize(IServiceBuilder builder)
        {
            // Each AddAs group gathers the implementations of one hook contract: before-compile
            // verifications, after-code-generation metrics, target update actions and
            // confirmations, target wizard actions and their after-actions, the wizard's
            // redundancy steps, target profile actions and software metric strategies.
            // UpdateBootApplicationSettings and UpdateMastertoolVersionParameter appear under both
            // the update and the wizard action contracts, so both paths apply them, and dropping
            // one entry affects only that path. The unnamed Add(_ => ...) forms register under the
            // lambda's return type; because the lifetime is transient, CreateMessager() and new
            // MetricsMessager() run again on every resolution.
            builder.TransientServices //Transient services
                .AddAs<NextoSystem.LanguageModel.Actions.IAfterGenerateCodeNextoSystemAction>()
                    .Service<VerifySoftwareMetrics>()
                .AddAs<NextoSystem.LanguageModel.Actions.IBeforeCompileNextoSystemAction>()
                    // each build starts with no metrics of the one before
                    .Service<Verifications.SoftwareMetrics.Messages.ClearMetricsMessage>()
                    // .Service<VerifyCpuForLicense>() (left out: no file holds this class)
                    // .Service<VerifyCpuRedundancyForLicense>() (left out: no file holds this class)
                    // .Service<VerifyRedundancyHalfClusterForLicense>() (left out: no file holds this class)
                    .Service<VerifySerialParameters>()
                    .Service<VerifyMinimalPriority>()
                    .Service<VerifyEthernetExpansionCount>()
                    .Service<VerifyEthernetExpansionForLicense>()
                    .Service<VerifyProfibusExpansionForLicense>()
                .AddAs<NextoSystem.CpuConnectors.INextoCpuModuleTypeProvider>()
                    .Service<ProvideNextoCpuModuleTypeForNextoVickie>()
                .AddAs<INextoSystemProgramsInitializer>()
                    .Service<NextoSystemProgramsInitializer>()
                .AddAs<NextoSystem.ProjectUpdate.Actions.INextoSystemTargetUpdateAction>()
                    .Service<ConfigureSpecialVariablesFromUpdate>()
                    .Service<NotifyCpuEndiannesChange>()
                    .Service<UpdateBootApplicationSettings>()
                    .Service<UpdateMastertoolVersionParameter>()
                    .Service<ConfigureTargetProfileActionFromUpdate>()
                .AddAs<NextoSystem.Wizard.Actions.INextoSystemTargetWizardAction>()
                    .Service<AddBillOfMaterials>()
                    .Service<AddConfigAndConsumption>()
                    .Service<ConfigureHotswap>()
                    .Service<ConfigureRedundancyInWizard>()
                    .Service<ConfigureStopResetBehavior>()
                    // .Service<ConfigureStorageOptions>() (left out: 044's OptionStorageHelper has not the monitoring and source-download defaults it sets)
                    .Service<CreateCommonGvls>()
                    .Service<CreateDiagnosticGvls>()
                    .Service<CreateIoQualitiesGvl>()
                    .Service<CustomizeMainTask>()
                    .Service<UpdateBootApplicationSettings>()
                    .Service<UpdateMastertoolVersionParameter>()
                    .Service<ConfigureSpecialVariablesFromWizard>()
                    .Service<UpdateNextoCpuDeviceWithRedundancySettings>()
                    .Service<ConfigurePreventModification>()
                    .Service<ConfigurePreventModificationForPrograms>()
                    .Service<AddGatewayDefault>()
                    .Service<ConfigureTargetProfileActionFromWizard>()
                .AddAs<NextoSystem.Wizard.Actions.INextoSystemWizardAfterAction>()
                    .Service<OpenViewsAfterWizard>()
                .AddAs<TargetWizard.ITargetWizardAction>()
                    .Service<TargetWizardActionForNextoSystem>()
                .AddAs<TargetWizard.ITargetWizardAfterAction>()
                    .Service<TargetWizardAfterActionForNextoSystem>()
                .AddAs<IConfigureRedundancyInWizardAction>()
                    .Service<UpdateMainTaskWatchDogWithRedundancySettings>()
                    .Service<AddRedundancyObject>()
                    .Service<AddVarPersistentObject>()
                    .Service<UpdateConfigurationTaskIntervalWithRedundancySettings>()
                .AddAs<NextoSystem.ProjectUpdate.INextoSystemTargetUpdateConfirmation>()
                    .Service<ConfirmMissingConnectors>()
                    .Service<ConfirmProfibusHeadsVersion>()
                    .Service<ProjectUpdate.Confirmations.ConfirmSafetyDeletion>()
                .AddAs<Wizard.TargetProfile.ITargetProfileAction>()
                    .Service<UpdateCompleteAccessParameter>()
                    .Service<UpdateConfigurationTaskForProfile>()
                    .Service<TargetProfileActionForNextoVickie>()
                .AddAs<TargetWizard.Programs.IProgramsCreator>()
                    .Service<ProgramsCreatorForNexto>()
                .AddAs<TargetWizard.Programs.IProgramsInitializer>()
                    .Service<ProgramsInitializerForNexto>()
                .AddAs<NextoVickie.TargetProfile.Actions.INextoVickieTargetProfileAction>()
                    .Service<UpdateFastProfileParameter>()
                .AddAs<ISoftwareMetricVerificationStrategy>()
                    .Service<VerifyComplexFieldbusDevicesStrategy>()
                    .Service<VerifyComplexFieldbusSubDevicesStrategy>()
                    .Service<VerifyNonComplexFieldbusDevicesStrategy>()
                    // .Service<VerifyComunicationTagsStrategy>() (left out: it reads the host symbol configuration through its private types, which the stand-in has not)
                    .Service<VerifyIoChannelsStrategy>()
                    .Service<VerifyVisualizationTagsStrategy>()
                .Add<IPouServiceProvider, PouServiceProvider>()
                .Add<IUpdateConfigurationTaskPriority, UpdateConfigurationTaskPriority>()
                .Add(_ => AP.Deps.CreateMessager())
                // the metrics post to and clear their own message category
                .Add<Verifications.SoftwareMetrics.Messages.IMetricsMessager>(_ => new Verifications.SoftwareMetrics.Messages.MetricsMessager())
                .Add(_ => AP.Deps.MessageStorage)
                .Add(_ => AP.Deps.MetricsMessageCategory);

            // Each entry here is shared within one scope. The INextoFinder factory builds a
            // NextoFinder from AP.NextoSystem and three services taken from the scope's provider.
            // One of those services is IEditorHelper, which the singleton chain below supplies, so
            // each scope gets its own finder but all of them use the same editor helper.
            // ICacheManager returns the static TargetUpdateActionForNextoSystem.UpdateCache, so
            // every scope gets whatever that member holds at resolution time rather than an object
            // of its own. CreateMessager() is registered here as well as in the transient chain.
            builder.ScopedServices //Scoped services
                .Add<IAddNewConfigurationTask, AddNewConfigurationTask>()
                .Add<IEndiannessComparer, EndiannessComparer>()
                .Add<INextoFeature, NextoFeature>()
                .Add<ITargetWizardRedundancyInfo, TargetWizardRedundancyInfo>()
                .Add<IUpdateSpecialVariables, UpdateSpecialVariables>()
                .Add<INextoCpuMastertoolConnectorResolver, NextoCpuMastertoolConnectorResolver>()
                // .Add<INextoBusMastertoolConnectorResolver, NextoBusMastertoolConnectorResolver>() (left out: no file holds this class)
                .Add<IGetTargetProfileKind, GetTargetProfileKind>()
                .Add<IGetTargetProfileName, GetTargetProfileName>()
                .Add<IResolveMainPrgCode, ResolveMainPrgCode>()
                .Add<ITargetProfileFromXml, TargetProfileFromXml>()
                .Add<ITargetProfileValue, TargetProfileValue>()
                .Add<IUpdateTargetProfile, UpdateTargetProfile>()
                .AddAs<TargetWizard.Tasks.ITasksCreator>().Service<TasksCreatorForNexto>()
                .Add<NextoSystem.Services.IRedundancyState, NextoSystem.Services.RedundancyState>()
                .Add<NextoSystem.CpuConnectors.Services.IGetNextoCpuComConnectors, NextoSystem.CpuConnectors.Services.GetNextoCpuComConnectors>()
                .Add<NextoSystem.CpuConnectors.INextoCpuConnectorResolver, NextoSystem.CpuConnectors.NextoCpuConnectorResolver>()
                .Add<INextoFinder>(services => new NextoFinder(AP.NextoSystem, services.GetService<CdsObjectsHelper.Objects.IFinder>(), services.GetService<CdsObjectsHelper.Editors.IEditorHelper>(), services.GetService<CdsObjectsHelper.Editors.IGroupEditors>()))
                .Add<CdsObjectsHelper.Editors.IEditorFinder, CdsObjectsHelper.Editors.EditorFinder>()
                .Add<NextoVickie.Services.IIsNextoVickieTarget, NextoVickie.Services.IsNextoVickieTarget>()
                .Add<global::ProjectUpdate.ICacheManager>(_ => TargetUpdateActionForNextoSystem.UpdateCache)
                // the messages of the before-compile actions go to the compile messages
                .Add(_ => AP.Deps.CreateMessager());

            // HasNJModuleFrom and IsMainRackSupportHotSwapFrom are the only entries the container
            // constructs itself; every other entry hands out an object read from AP.Deps, and its
            // lambda runs once per provider. Because each lambda runs only once, a later change to
            // a property such as Engine.Frame or LocalTargetSettings is not seen through the
            // container. The MessageService line casts AP.Deps.Engine to _3S.ElreVia.Core.IEngine
            // to reach that member, and the cast throws InvalidCastException if Engine does not
            // implement that interface.
            builder.SingletonServices //Singleton services
                .Add<IGetMastertoolConnectorId>(_ => AP.Deps.GetMastertoolConnectorId)
                .Add<IGetMastertoolVersion>(_ => AP.Deps.GetMastertoolVersion)
                .Add<IHasNJModuleFrom, HasNJModuleFrom>()
                .Add<IIsMainRackSupportHotSwapFrom, IsMainRackSupportHotSwapFrom>()
                .Add<ILicenseFeatures>(_ => AP.Deps.LicenseFeatures)
                .Add<ILocalTargetSettings>(_ => AP.Deps.LocalTargetSettings)
                // .Add<IMastertoolConnectorManager, MastertoolConnectorManager>() (left out: no file holds this class)
                .Add<IOemCommonFeatures>(_ => AP.Deps.OemFeatures)
                .Add<INextoRackModelsProvider>(_ => AP.Deps.NextoRackModelsProvider)
                .Add<INextoProfilesProvider>(_ => AP.Deps.NextoProfilesProvider)
                .Add<TargetWizard.ITargetWizardXmlUpdater>(_ => AP.Deps.TargetWizardXmlUpdater)
                .Add<INextoSetRepository>(_ => AP.Deps.NextoSetRepo)
                .Add<CdsObjectsHelper.Editors.IEditorHelper>(_ => AP.Deps.EditorHelper)
                .Add(_ => AP.Deps.AddNewObjectToApplication)
                .Add(_ => AP.Deps.AddNewGvlToProject)
                .Add(_ => AP.Deps.Devicer)
                .Add(_ => AP.Deps.ParameterHelper)
                .Add(_ => AP.Deps.GetNewestDeviceDescription)
                .Add<IObjectManager>(_ => AP.Deps.ObjectMgr)
                // the default gateway the wizard adds
                .Add(_ => AP.Deps.OnlineMgr)
                // the frame the views open in after the wizard
                .Add(_ => AP.Deps.Engine.Frame)
                // the update actions' messages and the target the project is updated to
                .Add(_ => ((_3S.ElreVia.Core.IEngine)AP.Deps.Engine).MessageService)
                .Add(_ => AP.Deps.TargetUpdateInfo);

            // These extension calls add helpers keyed by tag type rather than by lifetime chain.
            // NextoNXTag gets both a finder and module helpers, while the Nexto system and Nexto
            // Vickie tags get finders only. Each call returns the builder, which lets the calls
            // chain.
            builder
                .AddNextoFinderFor<NextoNXTag>()
                .AddNextoModulesFor<NextoNXTag>()
                // The configuration task's priority update finds the controller through the Nexto system's set.
                .AddNextoFinderFor<NextoSystem.INextoSystemTag>()
                .AddNextoFinderFor<NextoVickie.INextoVickieTag>();
        }
    }
}
