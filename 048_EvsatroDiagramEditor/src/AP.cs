/*
 * Provides static, lazily created access to the plugin's services. The first read of Deps builds
 * one Dependencies object. Its first member access builds one DependencyBag, whose constructor has
 * the component model fill every attributed provider property in a single injection pass. After
 * that, each Dependencies member is a one-line pass-through: properties read Value from providers
 * injected with Shared = true, and the Create… methods call Create() on providers injected with
 * Shared = false. A few AP members skip the bag and go straight to the component manager, the
 * engine or another plugin's static accessor, so nothing has to be called first to set up the
 * class.
 */
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceObject;
using TargetWizard;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Services;
using Evsatro.DiagramEditor.MastertoolConnector.Services;
using Evsatro.DiagramEditor.Services.Mastertool.Versions;
using CdsObjectsHelper.Devices.Services;
using NextoSystem.Services;
using NextoSystem.CpuConnectors.Services;
using Evsatro.DiagramEditor.Wizard;
using TargetWizard.Programs.Services;
using Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage.Calculations;
using Evsatro.DiagramEditor.Wizard.TargetProfile.Services;
using CdsObjectsHelper.Pous;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Objects;
using CdsObjectsHelper.Objects;
using CdsObjectsHelper.Editors;
using _3S.ElreVia.Refactoring;
using DependencyInjection.Services;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields;
using TargetWizard.TargetPages.PageService;
using TargetWizard.Messages;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Messages;
using Evsatro.DiagramEditor.OemSettings;
using CdsObjectsHelper.Dialogs.Services;
using Evsatro.DiagramEditor.VickieDevices;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.OnlineCommands;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.OnlineUI;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.RackAndPowerWizardPage;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.DiagramEditor.MessageBoxService;
using Evsatro.DiagramEditor.Objects;
using Evsatro.DiagramEditor.FirmwareVersion;
using _3S.ElreVia.NavigatorControl;
using TargetWizard.Services;
using Evsatro.DiagramEditor.IoMappings;
using Evsatro.DiagramEditor.Licensing;
using Evsatro.DiagramEditor.Licensing.Services;
using Evsatro.DiagramEditor.Wizard.Services.NetwortExpansion;
using Evsatro.DiagramEditor.Wizard.Services.PowerSupply;
using Evsatro.DiagramEditor.Wizard.Services.Profile;
using Evsatro.DiagramEditor.Wizard.Services.Rack;

#nullable enable

namespace Evsatro.DiagramEditor
{
	/// <summary>
	/// Represents a class containing access paths for plugin-internal dependencies.
	/// </summary>
	internal static class AP
	{
		#region Static fields

		/// <summary>
		/// The parameterless Lazy&lt;T&gt; constructor builds the value with Dependencies' own
		/// parameterless constructor, in the default thread-safe mode. So concurrent first reads of
		/// Deps still produce one shared instance. The object holds no state of its own; every
		/// member forwards to LazyBag.
		/// </summary>
		private static readonly System.Lazy<Dependencies> LazyDeps = new System.Lazy<AP.Dependencies>();
		/// <summary>
		/// Kept apart from LazyDeps so that creating the Dependencies facade costs nothing.
		/// Injection runs in the DependencyBag constructor, so it happens the first time any
		/// Dependencies member is read, not when AP is first touched. In that one pass every
		/// provider property is resolved together, even if the caller wanted only one service.
		/// </summary>
		private static readonly System.Lazy<DependencyBag> LazyBag = new System.Lazy<DependencyBag>();

		#endregion

		#region Static properties

		/// <summary>
		/// Exposed as the IDependencies interface, so callers never see the private nested class.
		/// Every read returns the same instance that LazyDeps holds.
		/// </summary>
		public static IDependencies Deps => LazyDeps.Value;

		/// <summary>
		/// Nothing is cached here. Each read goes Deps, then NextoSetRepo, then the shared
		/// provider's Value, then GetNextoSet, and the repository decides which set matches the tag
		/// type given as the type argument.
		/// </summary>
		public static NextoSet.INextoSet NextoSystem => Deps.NextoSetRepo.GetNextoSet<NextoSet.INextoTag>();

		/// <summary>
		/// Differs from NextoSystem and its two neighbours only in the tag type passed to
		/// GetNextoSet, so each family set is chosen purely by that type argument.
		/// </summary>
		public static NextoSet.INextoSet NextoNX => Deps.NextoSetRepo.GetNextoSet<Evsatro.DiagramEditor.VickieDevices.NextoNXTag>();

		public static NextoSet.INextoSet NextoNL => Deps.NextoSetRepo.GetNextoSet<Evsatro.DiagramEditor.VickieDevices.NextoNLTag>();

		public static NextoSet.INextoSet NextoXP => Deps.NextoSetRepo.GetNextoSet<Evsatro.DiagramEditor.VickieDevices.NextoXPTag>();

		/// <summary>
		/// A shortcut to the injected IObjectManager12. GetProjectStructure below builds on it.
		/// </summary>
		public static IObjectManager12 ObjectManager => Deps.ObjectMgr;

		/// <summary>
		/// Takes a route outside the bag: each read asks the component manager singleton for the
		/// system instance, with no injection involved.
		/// </summary>
		public static _3S.ElreVia.Core.TargetSettings.ITargetSettingsProvider2 TargetSettingsProvider => _3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<_3S.ElreVia.Core.TargetSettings.ITargetSettingsProvider2>();

		/// <summary>
		/// Engine is injected as IEngine3 and cast to IEngine to reach CommandManager. The result
		/// is then cast to ICommandManager12. An explicit cast throws InvalidCastException if the
		/// runtime object lacks the interface, so this property depends on the engine returning
		/// that newer interface.
		/// </summary>
		public static ICommandManager12 CommandManager => (ICommandManager12)((IEngine) Deps.Engine).CommandManager;

		/// <summary>
		/// Same cast pattern as CommandManager: the engine's Frame is exposed as IFrame4, and an
		/// InvalidCastException is thrown if the object does not implement it.
		/// </summary>
		public static IFrame4 Frame => (IFrame4)((IEngine)Deps.Engine).Frame;

		/// <summary>
		/// Same cast pattern again, so callers get the IMessageService2 members without casting
		/// themselves.
		/// </summary>
		public static IMessageService2 MessageService => (IMessageService2)((IEngine)Deps.Engine).MessageService;

		/// <summary>
		/// The only nullable member at this level. Because of the null-conditional operator, a null
		/// ComponentManager.Singleton yields null without InstanceFactory being touched. This is a
		/// second route to the device repository, separate from Deps.DeviceRepository, which comes
		/// from the injected provider.
		/// </summary>
		public static IDeviceRepository? DeviceRepository => _3S.ElreVia.Core.Components.ComponentManager.Singleton?.InstanceFactory.GetSystemInstance<_3S.ElreVia.DeviceObject.IDeviceRepository>();

		/// <summary>
		/// Forwards to another plugin's static accessor. It does not touch LazyBag or trigger
		/// injection here.
		/// </summary>
		public static SafetySupport.IObjectsImportedManager ObjectImportedManager => SafetySupport.Plugin.AP.ObjectsImported;

		/// <summary>
		/// Read from the engine's project collection on every access. Callers therefore get
		/// whichever project the engine currently reports as primary, not a value captured earlier.
		/// </summary>
		public static IProject PrimaryProject => ((IEngine)Deps.Engine).Projects.PrimaryProject;
		#endregion

		#region Static methods

		/// <summary>
		/// Reaches GetProjectStructure through the IObjectManager8 interface of the same object
		/// manager. The handle is passed through unchanged and the result is cast to
		/// IProjectStructure2. Either cast throws InvalidCastException if the runtime object does
		/// not implement the interface.
		/// </summary>
		public static IProjectStructure2 GetProjectStructure(int projectHandle)
		{
			return (IProjectStructure2)((IObjectManager8)ObjectManager).GetProjectStructure(projectHandle);
		}
		#endregion

		#region Nested type: Dependencies

		/// <summary>
		/// A stateless facade. Every member dereferences AP.LazyBag.Value on each call, which after
		/// the first call only returns the stored bag, and then reads the matching provider. Adding
		/// a dependency takes three edits in step: the IDependencies member, an attributed property
		/// on DependencyBag, and a forwarding member here.
		/// </summary>
		private class Dependencies : IDependencies
		{
			#region IDependencies

			/// <summary>
			/// A shared single-instance provider, so repeated reads hand back whatever single
			/// instance the provider holds rather than asking for a new one.
			/// </summary>
			public IAddTarget AddTarget => AP.LazyBag.Value.AddTargetProvider.Value;

			public DeviceService.Services.ICreateMatchDeviceCriteria CreateMatchDeviceCriteria => AP.LazyBag.Value.CreateMatchDeviceCriteriaProvider.Value;

			/// <summary>
			/// Multiple-instance providers declared Optional = true feed these enumerable members.
			/// Callers get whatever set of implementations the provider offers, and code that
			/// iterates should not assume a particular count.
			/// </summary>
			public IEnumerable<ICreatePousFromTemplateReplaceAll> CreatePousFromTemplateReplaceAll => AP.LazyBag.Value.CreatePousFromTemplateReplaceAllProvider.Value;

			public IEnumerable<ICreatePousFromTemplateReplaceLine> CreatePousFromTemplateReplaceLine => AP.LazyBag.Value.CreatePousFromTemplateReplaceLineProvider.Value;

			public ICreateProject CreateProject => AP.LazyBag.Value.CreateProjectProvider.Value;

			public Protocols.DataLocation.IDataLocationUpdate DataLocationUpdate => AP.LazyBag.Value.DataLocationUpdateProvider.Value;

			/// <summary>
			/// A method rather than a property because its provider is injected with Shared =
			/// false. Each call goes through Create() instead of reading a shared Value.
			/// </summary>
			public DeviceBinding.Mappings.Services.IUpdateMappingVariables CreateUpdateMappings()
			{
				return AP.LazyBag.Value.UpdateMappingsProvider.Create();
			}

			public DeviceBinding.IDeviceAdapterFactory DeviceAdapterFactory => AP.LazyBag.Value.DeviceAdapterFactoryProvider.Value;

			public DeviceService.IDeviceConstraintsFactory DeviceConstraintsFactory => AP.LazyBag.Value.DeviceConstraintsFactoryProvider.Value;

			public CdsObjectsHelper.Editors.IDeviceEditorWrapperFactory DeviceEditorWrapperFactory => AP.LazyBag.Value.DeviceEditorWrapperFactoryProvider.Value;

			public CdsObjectsHelper.Devices.IDeviceHelper DeviceHelper => AP.LazyBag.Value.DeviceHelperProvider.Value;

			public _3S.ElreVia.DeviceObject.IDeviceRepository DeviceRepository => AP.LazyBag.Value.DeviceRepositoryProvider.Value;

			public CdsObjectsHelper.Devices.IDevicer Devicer => AP.LazyBag.Value.DevicerProvider.Value;

			public IDiagramEditorService DiagramEditorService => AP.LazyBag.Value.DiagramEditorServiceProvider.Value;

			public IEditorHelper EditorHelper => AP.LazyBag.Value.EditorHelperProvider.Value;

			/// <summary>
			/// The engine instance that CommandManager, Frame, MessageService and PrimaryProject on
			/// AP all cast and read through.
			/// </summary>
			public IEngine3 Engine => AP.LazyBag.Value.EngineProvider.Value;

			public CodeBase.CommonInterfaces.IEventManager EventMgr => AP.LazyBag.Value.EventMgrProvider.Value;

			public CdsObjectsHelper.Objects.IFinderFactory FinderFactory => AP.LazyBag.Value.FinderFactoryProvider.Value;

			public IFirmwareVersionVerifier FirmwareVersionVerifier => AP.LazyBag.Value.FirmwareVersionVerifierProvider.Value;

			public IMessageBoxService GenericMessageBox => AP.LazyBag.Value.GenericMessageBoxProvider.Value;

			public IGetIoModulesLimit GetIoModulesLimit => AP.LazyBag.Value.GetIoModulesLimitProvider.Value;

			public IGetMastertoolConnectorId GetMastertoolConnectorId => AP.LazyBag.Value.GetMastertoolConnectorIdProvider.Value;

			public IGetMastertoolStageFromFile GetMastertoolStageFromFile => AP.LazyBag.Value.GetMastertoolStageFromFileProvider.Value;

			public IGetMastertoolVersion GetMastertoolVersion => AP.LazyBag.Value.GetMastertoolVersionProvider.Value;

			public IGetNewestDeviceDescription GetNewestDeviceDescription => AP.LazyBag.Value.GetNewestDeviceDescriptionProvider.Value;

			public IGetNewestDeviceDescriptionByDeviceType GetNewestDeviceDescriptionByDeviceType => AP.LazyBag.Value.GetNewestDeviceDescriptionByDeviceTypeProvider.Value;

			public IGetNextoCpuConnectorFrom GetNextoCpuConnectorFrom => AP.LazyBag.Value.GetNextoCpuConnectorFromProvider.Value;

			public IGetNextoCpuIdentification GetNextoCpuIdentification => AP.LazyBag.Value.GetNextoCpuIdentificationProvider.Value;

			public IGetOperationMode GetOperationMode => AP.LazyBag.Value.GetOperationModeProvider.Value;

			public IGetProgramGroups GetPouGroups => AP.LazyBag.Value.GetPouGroupsProvider.Value;

			/// <summary>
			/// Does not go through a provider's Value. It reads FrameForm from the proxy that the
			/// InjectFrameForm attribute supplies, so the wrapper is fetched from the proxy on each
			/// access.
			/// </summary>
			public IWinFormWrapper FrameForm => AP.LazyBag.Value.FrameFormProxy.FrameForm;

			public IGetRackCurrentService GetRackCurrentService => AP.LazyBag.Value.GetRackCurrentServiceProvider.Value;

			public IEnumerable<IGetSpecialCableConfiguration> GetSpecialCableConfigurationList => AP.LazyBag.Value.GetSpecialCableConfigurationListProvider.Value;

			public IGetTargetProfileKindFrom GetTargetProfileKindFrom => AP.LazyBag.Value.GetTargetProfileKindFromProvider.Value;

			public IGetTargetProfileNameFrom GetTargetProfileNameFrom => AP.LazyBag.Value.GetTargetProfileNameFromProvider.Value;

			public IGroupEditorsManager GroupEditorsMgr => AP.LazyBag.Value.GroupEditorsMgrProvider.Value;

			public IHardwareFactory HardwareFactory => AP.LazyBag.Value.HardwareFactoryProvider.Value;

			public IIOFieldFactory IOFieldFactory => AP.LazyBag.Value.IOFieldFactoryProvider.Value;

			public IIOFieldViewModelFactory IOFieldViewModelFactory => AP.LazyBag.Value.IOFieldViewModelFactoryProvider.Value;

			public IIecLanguageResolver IecLanguageResolver => AP.LazyBag.Value.IecLanguageResolverProvider.Value;

			public IIoConfigurationFactory IoConfigurationFactory => AP.LazyBag.Value.IoConfigurationFactoryProvider.Value;

			public IIoConfigurationManager IoConfigurationManager => AP.LazyBag.Value.IoConfigurationManagerProvider.Value;

			/// <summary>
			/// Calls Create() on a non-shared multiple-instance provider declared Optional = true,
			/// so each call asks for its own set of target providers instead of reusing a shared
			/// collection.
			/// </summary>
			public IEnumerable<IIoConfigurationTargetProvider> TryCreateIoConfigurationTargetProviders()
			{
				return AP.LazyBag.Value.IoConfigurationTargetProvidersProvider.Create();
			}

			public IIoConfigurationVickieFactory IoConfigurationVickieFactory => AP.LazyBag.Value.IoConfigurationVickieFactoryProvider.Value;

			public IIoModuleModelFactory IoModuleModelFactory => AP.LazyBag.Value.IoModuleModelFactoryProvider.Value;

			public IIoModulesList IoModulesList => AP.LazyBag.Value.IoModulesListProvider.Value;

			public IIsFromNextoSystemTarget IsFromNextoSystemTarget => AP.LazyBag.Value.IsFromNextoSystemTargetProvider.Value;

			public ILanguageModelManager21 LanguageModelMgr => AP.LazyBag.Value.LanguageModelMgrProvider.Value;

			public IEnumerable<ILibraryBrowserFilterCategory> LibraryBrowserFilterCategories => AP.LazyBag.Value.LibraryBrowserFilterCategoriesProvider.Value;

			public IEnumerable<ILibraryBrowserFilterDevice> LibraryBrowserFilterDevices => AP.LazyBag.Value.LibraryBrowserFilterDevicesProvider.Value;

			public DeviceService.ILibraryConstraintsFactory LibraryConstraintsFactory => AP.LazyBag.Value.LibraryConstraintsFactoryProvider.Value;

			public ILicenseFeatures LicenseFeatures => AP.LazyBag.Value.LicenseFeaturesProvider.Value;

			/// <summary>
			/// The nullable return type carries the provider's possible null result straight
			/// through to the caller. Each call uses Create() on a provider bound by the
			/// specific-instance attribute with Shared = false.
			/// </summary>
			public _3S.ElreVia.LicenseManagement.ILicensedSoftwareMetricProvider? CreateLicensedSoftwareMetricProvider()
			{
				return AP.LazyBag.Value.LicensedSoftwareMetricProviderProvider.Create();
			}
			public ILoadVersionsFile LoadVersionsFile => AP.LazyBag.Value.LoadVersionsFileProvider.Value;

			public ILocalTargetSettings LocalTargetSettings => AP.LazyBag.Value.LocalTargetSettingsProvider.Value;

			/// <summary>
			/// Same shape as the licensing metric method: Create() on a specific-instance,
			/// non-shared provider, returned as nullable, so callers must handle null.
			/// </summary>
			public _3S.ElreVia.OnlineCommands.ILoginService2? CreateLoginService()
			{
				return AP.LazyBag.Value.LoginServiceProvider.Create();
			}
			/// <summary>
			/// Returns types, not instances. Only the provider's TypeGuids list is used here, and
			/// each entry is resolved to a plug-in type.
			/// </summary>
			public IEnumerable<System.Type> TryGetMapRangeableTypes()
			{
				// The query's source expression, the bag and its TypeGuids, is evaluated when the
				// method is called, but the select is deferred. GetPlugInType runs only when the
				// result is enumerated, and again on every further enumeration. For example, three
				// ids enumerated twice cause six calls, so callers that iterate more than once may
				// want to materialise the result first.
				return from id in AP.LazyBag.Value.MapRangeableTypesProvider.TypeGuids
					   select CodeDependency.DependencyManager.GetPlugInType(id);
			}
			public DeviceBinding.Mappings.IMappingVariableFactory MappingVariableFactory => AP.LazyBag.Value.MappingVariableFactoryProvider.Value;

			public DeviceService.IMatchConnectorFactory MatchConnectorFactory => AP.LazyBag.Value.MatchConnectorFactoryProvider.Value;

			public CdsObjectsHelper.Devices.IMatchDeviceFactory MatchDeviceFactory => AP.LazyBag.Value.MatchDeviceFactoryProvider.Value;

			public DeviceService.IMatchLibraryFactory MatchLibraryFactory => AP.LazyBag.Value.MatchLibraryFactoryProvider.Value;

			public IMessageStorage MessageStorage => AP.LazyBag.Value.MessageStorageProvider.Value;

			public IModuleCollector ModuleRequirementCollector => AP.LazyBag.Value.ModuleRequirementCollectorProvider.Value;

			public INextoDefaultProfileProvider NextoDefaultProfileProvider => AP.LazyBag.Value.NextoDefaultProfileProviderProvider.Value;

			public INextoDevicesManager NextoDevicesManager => AP.LazyBag.Value.NextoDevicesManagerProvider.Value;

			public IEnumerable<INextoDiagnosticProvider> NextoDiagnosticProvider => AP.LazyBag.Value.NextoDiagnosticProviderProvider.Value;

			public INextoModuleDescriptionService NextoModuleDescriptionService => AP.LazyBag.Value.NextoModuleDescriptionServiceProvider.Value;

			public INextoModuleService NextoModuleService => AP.LazyBag.Value.NextoModuleServiceProvider.Value;

			public INextoNetworkExpansionsProvider NextoNetworkExpansionsProvider => AP.LazyBag.Value.NextoNetworkExpansionsProviderProvider.Value;

			public IEnumerable<INextoObjectRelationshipCheckProvider> NextoObjectRelationshipCheckProviders => AP.LazyBag.Value.NextoObjectRelationshipCheckProvidersProvider.Value;

			public INextoPowerSupplyEntriesProvider NextoPowerSupplyEntriesProvider => AP.LazyBag.Value.NextoPowerSupplyEntriesProviderProvider.Value;

			public INextoProfilesProvider NextoProfilesProvider => AP.LazyBag.Value.NextoProfilesProviderProvider.Value;

			public INextoRackModelsProvider NextoRackModelsProvider => AP.LazyBag.Value.NextoRackModelsProviderProvider.Value;

			public Evsatro.Devices.INextoRacksInformation NextoRacksInformation => AP.LazyBag.Value.NextoRacksInformationProvider.Value;

			/// <summary>
			/// The repository behind AP.NextoSystem, NextoNX, NextoNL and NextoXP. All four resolve
			/// their sets through this one shared instance.
			/// </summary>
			public NextoSet.INextoSetRepository NextoSetRepo => AP.LazyBag.Value.NextoSetRepoProvider.Value;

			public OEMCustomizations.IOEMCustomizationService OEMCustomizationService => AP.LazyBag.Value.OEMCustomizationServiceProvider.Value;

			public OEMSettings.IOEMSettingsManager OEMSettingsMgr => AP.LazyBag.Value.OEMSettingsMgrProvider.Value;

			public DeviceService.IObjectConstraintsFactory ObjectConstraintsFactory => AP.LazyBag.Value.ObjectConstraintsFactoryProvider.Value;

			/// <summary>
			/// Backs AP.ObjectManager, and through it AP.GetProjectStructure.
			/// </summary>
			public IObjectManager12 ObjectMgr => AP.LazyBag.Value.ObjectMgrProvider.Value;

			public License.OccurrenceRegistry.IOccurrenceRegistryService OccurrenceRegistryService => AP.LazyBag.Value.OccurrenceRegistryServiceProvider.Value;

			public IOemCommonFeatures OemFeatures => AP.LazyBag.Value.OemFeaturesProvider.Value;

			public IOnlineManager8 OnlineMgr => AP.LazyBag.Value.OnlineMgrProvider.Value;

			public IOnlineScout OnlineScout => AP.LazyBag.Value.OnlineScoutProvider.Value;

			public IOnlineUIServices3 OnlineUIServices => AP.LazyBag.Value.OnlineUIServicesProvider.Value;

			public IOpenWizardDialog OpenWizardDialog => AP.LazyBag.Value.OpenWizardDialogProvider.Value;

			public IOptionStorage OptionStorage => AP.LazyBag.Value.OptionStorageProvider.Value;

			public CdsObjectsHelper.Devices.IParameterHelper ParameterHelper => AP.LazyBag.Value.ParameterHelperProvider.Value;

			public Protocols.PreventModification.IPreventObjectModification PreventObjectModification => AP.LazyBag.Value.PreventObjectModificationProvider.Value;

			public IProfibusRedundancy ProfibusRedundancy => AP.LazyBag.Value.ProfibusRedundancyProvider.Value;

			/// <summary>
			/// Not taken from a provider. It reads ProfileName from the profile object injected
			/// with InjectActiveProfile, and reads it again on every access.
			/// </summary>
			public string ProfileName => AP.LazyBag.Value.ProfileInformation.ProfileName;

			/// <summary>
			/// Typed as the concrete ProjectConstraintsVerifier class rather than an interface, so
			/// callers get that class's full public surface.
			/// </summary>
			public ProjectConstraintsVerifier ProjectConstraintsVerifier => AP.LazyBag.Value.ProjectConstraintsVerifierProvider.Value;

			public ChannelAddressAllocator.IProjectInformationProvider ProjectInformationProvider => AP.LazyBag.Value.ProjectInformationProviderProvider.Value;

			/// <summary>
			/// The Obsolete attribute makes callers get a compiler warning that names the
			/// replacement interfaces. Its own reference to the obsolete provider below raises no
			/// warning, because C# does not warn about obsolete use inside an obsolete member.
			/// </summary>
			[System.Obsolete("Use \"IOnAfterCompileVerifier\" or \"IOnBeforeCompileVerifier\"")]
			public IEnumerable<IProjectVerifier> CreateProjectVerifiers()
			{
				// Create() on the only multiple-instance provider in the bag declared Optional =
				// false, so the verifier set is requested again on every call rather than shared.
				return AP.LazyBag.Value.ProjectVerifiersProvider.Create();
			}

			public IRackAndPowerCalculationService RackAndPowerCalculationService => AP.LazyBag.Value.RackAndPowerCalculationServiceProvider.Value;

			public NextoSystem.IRedundancyHelper RedundancyHelper => AP.LazyBag.Value.RedundancyHelperProvider.Value;

			public ChannelAddressAllocator.IRedundantAreaAddressProvider RedundantAreaAddressProvider => AP.LazyBag.Value.RedundantAreaAddressProviderProvider.Value;

			public ChannelAddressAllocator.IRedundantDeviceConstraints RedundantDeviceConstraints => AP.LazyBag.Value.RedundantDeviceConstraintsProvider.Value;

			public IRefactoringService RefactoringService => AP.LazyBag.Value.RefactoringServiceProvider.Value;

			public IRunReferencedScope RunReferencedScope => AP.LazyBag.Value.RunReferencedScopeProvider.Value;

			public IRunScope RunScope => AP.LazyBag.Value.RunScopeProvider.Value;

			public IShowOpenFileDialog ShowOpenFileDialog => AP.LazyBag.Value.ShowOpenFileDialogProvider.Value;

			public IStorageFormat StorageFormat => AP.LazyBag.Value.StorageFormatProvider.Value;

			public Protocols.Diagnostic.IStoreDiagnosticVariable StoreDiagnosticVariable => AP.LazyBag.Value.StoreDiagnosticVariableProvider.Value;

			public Protocols.IStoreListenDeviceBinding StoreListenDeviceBinding => AP.LazyBag.Value.StoreListenDeviceBindingProvider.Value;

			public IStubber Stubber => AP.LazyBag.Value.StubberProvider.Value;

			public IEnumerable<ISupportsOemProfinetIntervalRules> SupportsOemProfinetIntervalRules => AP.LazyBag.Value.SupportsOemProfinetIntervalRulesProvider.Value;

			public _3S.ElreVia.Core.TargetSettings.ITargetSettingsManager2 TargetSettingsManager => AP.LazyBag.Value.TargetSettingsManagerProvider.Value;

			public IEnumerable<global::ProjectUpdate.ITargetUpdateConstraints> TargetUpdateConstraints => AP.LazyBag.Value.TargetUpdateConstraintsProvider.Value;

			public global::ProjectUpdate.ITargetUpdateFilter TargetUpdateFilter => AP.LazyBag.Value.TargetUpdateFilterProvider.Value;

			public global::ProjectUpdate.ITargetUpdateInformationProvider TargetUpdateInfo => AP.LazyBag.Value.TargetUpdateInfoProvider.Value;

			public IBehavioralHooks BehavioralHooks => AP.LazyBag.Value.BehavioralHooksProvider.Value;

			public ITargetWizardMessageStorage TargetWizardMessageStorage => AP.LazyBag.Value.TargetWizardMessageStorageProvider.Value;

			public ITargetWizardMonitor TargetWizardMonitor => AP.LazyBag.Value.TargetWizardMonitorProvider.Value;

			public ITargetWizardXmlUpdater TargetWizardXmlUpdater => AP.LazyBag.Value.TargetWizardXmlUpdaterProvider.Value;

			public CdsObjectsHelper.Devices.Values.IValueHandlerFactory ValueHandlerFactory => AP.LazyBag.Value.ValueHandlerFactoryProvider.Value;

			public IVersionConverter VersionConverter => AP.LazyBag.Value.VersionConverterProvider.Value;

			public IWizardPageValueStoreFactory WizardPageValueStoreFactory => AP.LazyBag.Value.WizardPageValueStoreFactoryProvider.Value;

			public ICodeIndicatorService CodeIndicatorService => AP.LazyBag.Value.CodeIndicatorServiceProvider.Value;

			/// <summary>
			/// Like ProjectConstraintsVerifier, this exposes a concrete class instead of an
			/// interface.
			/// </summary>
			public CommandMonitor CommandMonitor => AP.LazyBag.Value.CommandMonitorProvider.Value;

			public CdsObjectsHelper.Objects.Services.IAddNewObjectToApplication AddNewObjectToApplication => AP.LazyBag.Value.AddNewObjectToApplicationProvider.Value;

			public CdsObjectsHelper.Gvls.Services.IAddNewGvlToProject AddNewGvlToProject => AP.LazyBag.Value.AddNewGvlToProjectProvider.Value;

			/// <summary>
			/// Non-shared provider, so each call uses Create() instead of returning one common
			/// messager, unlike MessageFactory just below, which reads a shared Value.
			/// </summary>
			public CdsObjectsHelper.Messages.IMessager CreateMessager()
			{
				return AP.LazyBag.Value.MessagerProvider.Create();
			}

			public CdsObjectsHelper.Messages.IMessageFactory MessageFactory => AP.LazyBag.Value.MessageFactoryProvider.Value;

			/// <summary>
			/// The last forwarding member; like almost all the others it reads Value from a shared
			/// single-instance provider.
			/// </summary>
			public Verifications.SoftwareMetrics.Messages.IMetricsMessageCategory MetricsMessageCategory => AP.LazyBag.Value.MetricsMessageCategoryProvider.Value;

			#endregion
		}
		#endregion

		#region Nested type: DependencyBag

		/// <summary>
		/// Holds the injected providers, not the services themselves. Services are obtained later,
		/// on demand, by Dependencies through Value or Create(). Each property has a private setter
		/// and a default! initialiser, which silences nullable warnings until the constructor's
		/// injection call assigns it. Nothing outside this class writes these properties.
		/// </summary>
		private class DependencyBag : IDependencyInjectable
		{
			public DependencyBag()
			{
				// Injection runs inside the constructor, so the Lazy in LazyBag publishes the bag
				// only after InjectDependencies returns. GetType() passes the runtime type of the
				// bag as the type whose attributed properties are processed.
				ComponentModel.Singleton.InjectDependencies(this, this.GetType());
			}

			#region IDependencyInjectable

			/// <summary>
			/// In this class each Shared = true property is typed ISharedSingleInstanceProvider or
			/// ISharedMultipleInstancesProvider. Each Shared = false property is typed
			/// ISingleInstanceProvider or IMultipleInstancesProvider. A new property should keep
			/// its attribute flag and its provider type in step.
			/// </summary>
			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IAddTarget> AddTargetProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceService.Services.ICreateMatchDeviceCriteria> CreateMatchDeviceCriteriaProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Optional = true on a multiple-instance provider. The enumerable it backs in
			/// Dependencies is passed through without any filtering or count check.
			/// </summary>
			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<ICreatePousFromTemplateReplaceAll> CreatePousFromTemplateReplaceAllProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<ICreatePousFromTemplateReplaceLine> CreatePousFromTemplateReplaceLineProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ICreateProject> CreateProjectProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<Protocols.DataLocation.IDataLocationUpdate> DataLocationUpdateProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Shared = false, which is why Dependencies reaches this provider through the
			/// CreateUpdateMappings method rather than a property.
			/// </summary>
			[InjectSingleInstance(Shared = false)]
			public ISingleInstanceProvider<DeviceBinding.Mappings.Services.IUpdateMappingVariables> UpdateMappingsProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceBinding.IDeviceAdapterFactory> DeviceAdapterFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceService.IDeviceConstraintsFactory> DeviceConstraintsFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Editors.IDeviceEditorWrapperFactory> DeviceEditorWrapperFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Devices.IDeviceHelper> DeviceHelperProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<_3S.ElreVia.DeviceObject.IDeviceRepository> DeviceRepositoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Devices.IDevicer> DevicerProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IDiagramEditorService> DiagramEditorServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Editors.IEditorHelper> EditorHelperProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<_3S.ElreVia.Core.IEngine3> EngineProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CodeBase.CommonInterfaces.IEventManager> EventMgrProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Objects.IFinderFactory> FinderFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetIoModulesLimit> GetIoModulesLimitProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetMastertoolConnectorId> GetMastertoolConnectorIdProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetMastertoolStageFromFile> GetMastertoolStageFromFileProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetMastertoolVersion> GetMastertoolVersionProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetNewestDeviceDescription> GetNewestDeviceDescriptionProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<Evsatro.DiagramEditor.Wizard.IGetNewestDeviceDescriptionByDeviceType> GetNewestDeviceDescriptionByDeviceTypeProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetNextoCpuConnectorFrom> GetNextoCpuConnectorFromProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetNextoCpuIdentification> GetNextoCpuIdentificationProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetOperationMode> GetOperationModeProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetProgramGroups> GetPouGroupsProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Not a provider at all. InjectFrameForm fills a proxy object that
			/// Dependencies.FrameForm reads the wrapper from.
			/// </summary>
			[InjectFrameForm]
			public IWinFormWrapperProxy FrameFormProxy
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetRackCurrentService> GetRackCurrentServiceProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<IGetSpecialCableConfiguration> GetSpecialCableConfigurationListProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetTargetProfileKindFrom> GetTargetProfileKindFromProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGetTargetProfileNameFrom> GetTargetProfileNameFromProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IGroupEditorsManager> GroupEditorsMgrProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IHardwareFactory> HardwareFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIOFieldFactory> IOFieldFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIOFieldViewModelFactory> IOFieldViewModelFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIecLanguageResolver> IecLanguageResolverProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIoConfigurationFactory> IoConfigurationFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIoConfigurationManager> IoConfigurationManagerProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Non-shared and optional. It pairs with TryCreateIoConfigurationTargetProviders,
			/// which calls Create() on it each time.
			/// </summary>
			[InjectMultipleInstances(Shared = false, Optional = true)]
			public IMultipleInstancesProvider<IIoConfigurationTargetProvider> IoConfigurationTargetProvidersProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIoConfigurationVickieFactory> IoConfigurationVickieFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIoModuleModelFactory> IoModuleModelFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIoModulesList> IoModulesListProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IIsFromNextoSystemTarget> IsFromNextoSystemTargetProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ILanguageModelManager21> LanguageModelMgrProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<ILibraryBrowserFilterCategory> LibraryBrowserFilterCategoriesProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<ILibraryBrowserFilterDevice> LibraryBrowserFilterDevicesProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceService.ILibraryConstraintsFactory> LibraryConstraintsFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ILicenseFeatures> LicenseFeaturesProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Bound through InjectSpecificInstance, which picks one implementation by the
			/// attribute's identifier string instead of by interface alone. Shared = false here,
			/// and CreateLicensedSoftwareMetricProvider calls Create() on it.
			/// </summary>
			[InjectSpecificInstance("{88888888-9037-4F9D-94D7-D0ADC0A85EC6}", Shared = false)]
			public ISingleInstanceProvider<_3S.ElreVia.LicenseManagement.ILicensedSoftwareMetricProvider> LicensedSoftwareMetricProviderProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Also bound through InjectSpecificInstance and not shared, matching
			/// CreateLoginService and its nullable return.
			/// </summary>
			[InjectSpecificInstance("{560CFF22-3AAB-4707-853D-91B6D702C666}", Shared = false)]
			public ISingleInstanceProvider<_3S.ElreVia.OnlineCommands.ILoginService2> LoginServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ILoadVersionsFile> LoadVersionsFileProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ILocalTargetSettings> LocalTargetSettingsProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Only its TypeGuids list is used, by TryGetMapRangeableTypes, so no IMapRangeable
			/// instance is created through this provider here.
			/// </summary>
			[InjectMultipleInstances(Shared = false, Optional = true)]
			public IMultipleInstancesProvider<CodeBase.Mappings.IMapRangeable> MapRangeableTypesProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceBinding.Mappings.IMappingVariableFactory> MappingVariableFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceService.IMatchConnectorFactory> MatchConnectorFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Devices.IMatchDeviceFactory> MatchDeviceFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceService.IMatchLibraryFactory> MatchLibraryFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IModuleCollector> ModuleRequirementCollectorProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoDefaultProfileProvider> NextoDefaultProfileProviderProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoDevicesManager> NextoDevicesManagerProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<INextoDiagnosticProvider> NextoDiagnosticProviderProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoModuleDescriptionService> NextoModuleDescriptionServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoModuleService> NextoModuleServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoNetworkExpansionsProvider> NextoNetworkExpansionsProviderProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<INextoObjectRelationshipCheckProvider> NextoObjectRelationshipCheckProvidersProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoPowerSupplyEntriesProvider> NextoPowerSupplyEntriesProviderProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoProfilesProvider> NextoProfilesProviderProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<INextoRackModelsProvider> NextoRackModelsProviderProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<Evsatro.Devices.INextoRacksInformation> NextoRacksInformationProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<NextoSet.INextoSetRepository> NextoSetRepoProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<OEMCustomizations.IOEMCustomizationService> OEMCustomizationServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<OEMSettings.IOEMSettingsManager> OEMSettingsMgrProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<DeviceService.IObjectConstraintsFactory> ObjectConstraintsFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IObjectManager12> ObjectMgrProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<License.OccurrenceRegistry.IOccurrenceRegistryService> OccurrenceRegistryServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IOemCommonFeatures> OemFeaturesProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IOnlineManager8> OnlineMgrProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IOnlineScout> OnlineScoutProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IOnlineUIServices3> OnlineUIServicesProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IOpenWizardDialog> OpenWizardDialogProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Devices.IParameterHelper> ParameterHelperProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<Protocols.PreventModification.IPreventObjectModification> PreventObjectModificationProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IProfibusRedundancy> ProfibusRedundancyProvider
			{ get; private set; } = default!;

			/// <summary>
			/// InjectActiveProfile fills this with a profile object rather than a provider.
			/// Dependencies.ProfileName reads its ProfileName on every access.
			/// </summary>
			[InjectActiveProfile]
			public IProfileInformation ProfileInformation
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ProjectConstraintsVerifier> ProjectConstraintsVerifierProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ChannelAddressAllocator.IProjectInformationProvider> ProjectInformationProviderProvider
			{ get; private set; } = default!;

			/// <summary>
			/// The only multiple-instance property here declared Optional = false. It also carries
			/// the same Obsolete attribute as CreateProjectVerifiers, so other code that reads this
			/// property directly gets the warning too.
			/// </summary>
			[InjectMultipleInstances(Shared = false, Optional = false)]
			[System.Obsolete("Use \"IOnAfterCompileVerifier\" or \"IOnBeforeCompileVerifier\"")]
			public IMultipleInstancesProvider<IProjectVerifier> ProjectVerifiersProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IRackAndPowerCalculationService> RackAndPowerCalculationServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<NextoSystem.IRedundancyHelper> RedundancyHelperProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ChannelAddressAllocator.IRedundantAreaAddressProvider> RedundantAreaAddressProviderProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ChannelAddressAllocator.IRedundantDeviceConstraints> RedundantDeviceConstraintsProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IRefactoringService> RefactoringServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IRunReferencedScope> RunReferencedScopeProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IRunScope> RunScopeProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IShowOpenFileDialog> ShowOpenFileDialogProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IStorageFormat> StorageFormatProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<Protocols.Diagnostic.IStoreDiagnosticVariable> StoreDiagnosticVariableProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<Protocols.IStoreListenDeviceBinding> StoreListenDeviceBindingProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IStubber> StubberProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<ISupportsOemProfinetIntervalRules> SupportsOemProfinetIntervalRulesProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<_3S.ElreVia.Core.TargetSettings.ITargetSettingsManager2> TargetSettingsManagerProvider
			{ get; private set; } = default!;

			[InjectMultipleInstances(Shared = true, Optional = true)]
			public ISharedMultipleInstancesProvider<global::ProjectUpdate.ITargetUpdateConstraints> TargetUpdateConstraintsProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<global::ProjectUpdate.ITargetUpdateFilter> TargetUpdateFilterProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<global::ProjectUpdate.ITargetUpdateInformationProvider> TargetUpdateInfoProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IBehavioralHooks> BehavioralHooksProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ITargetWizardMessageStorage> TargetWizardMessageStorageProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ITargetWizardMonitor> TargetWizardMonitorProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ITargetWizardXmlUpdater> TargetWizardXmlUpdaterProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Devices.Values.IValueHandlerFactory> ValueHandlerFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IVersionConverter> VersionConverterProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IWizardPageValueStoreFactory> WizardPageValueStoreFactoryProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<ICodeIndicatorService> CodeIndicatorServiceProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CommandMonitor> CommandMonitorProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IMessageBoxService> GenericMessageBoxProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<IFirmwareVersionVerifier> FirmwareVersionVerifierProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Objects.Services.IAddNewObjectToApplication> AddNewObjectToApplicationProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Gvls.Services.IAddNewGvlToProject> AddNewGvlToProjectProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Shared = false to match Dependencies.CreateMessager, which obtains each messager
			/// through Create().
			/// </summary>
			[InjectSingleInstance(Shared = false)]
			public ISingleInstanceProvider<CdsObjectsHelper.Messages.IMessager> MessagerProvider
			{ get; private set; } = default!;

			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<CdsObjectsHelper.Messages.IMessageFactory> MessageFactoryProvider
			{ get; private set; } = default!;

			/// <summary>
			/// The last injected provider. It is shared, and its Value is returned unchanged by
			/// Dependencies.MetricsMessageCategory.
			/// </summary>
			[InjectSingleInstance(Shared = true)]
			public ISharedSingleInstanceProvider<Verifications.SoftwareMetrics.Messages.IMetricsMessageCategory> MetricsMessageCategoryProvider
			{ get; private set; } = default!;

			/// <summary>
			/// Part of the IDependencyInjectable contract. The body is empty, so nothing runs once
			/// injection finishes, and every provider is read later, on demand, through
			/// Dependencies.
			/// </summary>
			public void InjectionComplete()
			{
			}
			#endregion
		}
		#endregion
	}
}
