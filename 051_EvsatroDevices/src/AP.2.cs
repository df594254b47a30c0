/*
 * Gives the rest of the device code one static place to reach the host's services. Each static
 * property on AP reads through a single lazily built Dependencies object. That object's properties
 * look up LazyBag.Value and ask the matching provider in the DependencyBag for its value, so
 * neither AP nor Dependencies stores a service reference. DependencyBag uses injection attributes
 * to declare which services the DependencyManager must supply, whether each is single or multiple,
 * and whether it is shared and optional. A few members derive a value instead of forwarding one:
 * the primary project, the Nexto set, the target settings provider taken straight from the
 * component manager, and the map-rangeable types built from plug-in type GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.LanguageModelUtilities;
using _3S.ElreVia.VisualElemRepository.Profiles;
using CdsObjectsHelper.Devices;
using CdsObjectsHelper.Devices.Services;
using CdsObjectsHelper.Editors;
using CodeBase.CommonInterfaces;
using CodeBase.Mappings;
using CodeDependency;
using DeviceBinding;
using DeviceBinding.Mappings;
using DeviceService;
using Protocols.PreventModification;
using Protocols.UpdateParameters;
using ShapeMakerManager;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.OemSettings;

namespace Evsatro.Devices
{
    /// <summary>
    /// Static facade over the injected services; every member either forwards to Deps or derives a
    /// value from forwarded services, and none keeps its own copy, so each call sees whatever the
    /// providers currently return.
    /// </summary>
    internal static class AP
    {
        #region Fields

        /// <summary>
        /// Holds the one Dependencies instance; Lazy&lt;T&gt; built with the parameterless
        /// constructor creates it on first use of Deps and is thread-safe by default, so concurrent
        /// first callers still share one object. Dependencies has no fields, so this only avoids
        /// repeated allocation.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
        /// <summary>
        /// Handle to the injected DependencyBag created by DependencyManager; every Dependencies
        /// property goes through LazyBag.Value, so the bag, not the Dependencies object, is where
        /// the providers actually live.
        /// </summary>
        private static readonly ILazy<DependencyBag> LazyBag = DependencyManager.Create<DependencyBag>();

        #endregion

        #region Properties

        /// <summary>
        /// Exposed as IDependencies, so callers see the interface rather than the private
        /// Dependencies class; all the forwarding properties below go through here.
        /// </summary>
        public static IDependencies Deps { get { return LazyDeps.Value; } }

        /// <summary>
        /// Each of the following properties is a pass-through: AP.X returns Deps.X, which returns
        /// the provider's Value from the bag, so reading a property twice walks the whole chain
        /// twice.
        /// </summary>
        public static IBehavioralHooks BehavioralHooks { get { return Deps.BehavioralHooks; } }

        public static ICompilerVersionManager5 CompilerVersionMgr { get { return Deps.CompilerVersionMgr; } }

        public static IDeviceAdapterFactory DeviceAdapterFactory { get { return Deps.DeviceAdapterFactory; } }

        public static IDeviceConstraintsService DeviceConstraintsService { get { return Deps.DeviceConstraintsService; } }

        public static IDeviceEditorWrapperFactory DeviceEditorWrapperFactory { get { return Deps.DeviceEditorWrapperFactory; } }

        public static IDeviceHelper DeviceHelper { get { return Deps.DeviceHelper; } }

        public static IDeviceManager DeviceManager { get { return Deps.DeviceManager; } }

        public static IDeviceRepository DeviceRepository { get { return Deps.DeviceRepository; } }

        public static IDiagramEditorService DiagramEditorService { get { return Deps.DiagramEditorService; } }

        public static IEditorHelper EditorHelper { get { return Deps.EditorHelper; } }

        public static IEngine3 Engine { get { return Deps.Engine; } }

        public static IEventManager EventMgr { get { return Deps.EventMgr; } }

        /// <summary>
        /// Unlike the other services, the frame form does not come from a shared single-instance
        /// provider but from a proxy injected with InjectFrameForm.
        /// </summary>
        public static IWinFormWrapper FrameForm { get { return Deps.FrameForm; } }

        public static IGetDeviceBaseName GetDeviceBaseName { get { return Deps.GetDeviceBaseName; } }

        public static IGroupEditorsManager GroupEditorsMgr { get { return Deps.GroupEditorsMgr; } }

        public static ILanguageModelManager LanguageModelMgr { get { return Deps.LanguageModelMgr; } }

        public static ILanguageModelUtilities LanguageModelUtilities { get { return Deps.LanguageModelUtilities; } }

        /// <summary>
        /// Backed by a multiple-instance provider marked Optional, so code using this sequence
        /// should not assume exactly one implementation.
        /// </summary>
        public static IEnumerable<IMappingDeviceVersions> MappingDeviceVersions { get { return Deps.MappingDeviceVersions; } }

        public static IMappingVariableFactory MappingVariableFactory { get { return Deps.MappingVariableFactory; } }

        public static IMessageStorage MessageStorage { get { return Deps.MessageStorage; } }

        public static INextoDiagnosticManager NextoDiagnosticManager { get { return Deps.NextoDiagnosticManager; } }

        public static INextoDiagnosticProvider NextoDiagnosticProvider { get { return Deps.NextoDiagnosticProvider; } }

        public static INextoModuleDescriptionService NextoModuleDescriptionService { get { return Deps.NextoModuleDescriptionService; } }

        public static INextoRacksInformation NextoRacksInformation { get { return Deps.NextoRacksInformation; } }

        public static NextoSet.INextoSetRepository NextoSetRepo { get { return Deps.NextoSetRepo; } }

        public static IObjectManager7 ObjectMgr { get { return Deps.ObjectMgr; } }

        public static IObjectManager8 ObjectMgr8 { get { return Deps.ObjectMgr8; } }

        public static IOemCommonFeatures OemFeatures { get { return Deps.OemFeatures; } }

        public static IOnlineManager OnlineMgr { get { return Deps.OnlineMgr; } }

        public static IOptionStorage OptionStorage { get { return Deps.OptionStorage; } }

        /// <summary>
        /// Also from an optional multiple-instance provider; iterate it rather than expecting a
        /// single updater.
        /// </summary>
        public static IEnumerable<IParametersUpdater> ParameterUpdaters { get { return Deps.ParameterUpdaters; } }

        public static IPreventObjectModification PreventObjectModification { get { return Deps.PreventObjectModification; } }

        public static IShapeHandler ShapeHandler { get { return Deps.ShapeHandler; } }

        public static ITargetHelper TargetHelper { get { return Deps.TargetHelper; } }

        public static ITargetSettingsManager TargetSettingsMgr { get { return Deps.TargetSettingsMgr; } }

        public static IVisualizationProfileManager VisualizationProfileMgr { get { return Deps.VisualizationProfileMgr; } }

        /// <summary>
        /// Computed on each read: asks the Nexto set repository for the set keyed by the INextoTag
        /// type, with no caching here.
        /// </summary>
        public static NextoSet.INextoSet NextoSystem { get { return NextoSetRepo.GetNextoSet<NextoSet.INextoTag>(); } }

        /// <summary>
        /// Reaches the primary project through Engine.Projects each time, so it reflects the
        /// engine's current primary project rather than a value captured earlier.
        /// </summary>
        public static IProject PrimaryProject { get { return Engine.Projects.PrimaryProject; } }

        /// <summary>
        /// The only service not routed through the bag: it is fetched from
        /// ComponentManager.Singleton as a system instance on every read.
        /// </summary>
        public static ITargetSettingsProvider2 TargetSettingsProvider
        {
            get { return ComponentManager.Singleton.GetSystemInstance<ITargetSettingsProvider2>(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The result is a deferred LINQ sequence, so plug-in types are resolved only when the
        /// caller enumerates it, and again on every further enumeration.
        /// </summary>
        public static IEnumerable<Type> TryGetMapRangeableTypes()
        {
            return Deps.TryGetMapRangeableTypes();
        }

        /// <summary>
        /// Returns the project structure for the handle viewed as IProjectStructure2. The explicit
        /// cast throws InvalidCastException if the object from ObjectMgr8 does not implement that
        /// interface, while a null result passes through as null.
        /// </summary>
        public static IProjectStructure2 GetProjectStructure(int projectHandle)
        {
            return (IProjectStructure2)ObjectMgr8.GetProjectStructure(projectHandle);
        }
        #endregion
        #region Classes

        /// <summary>
        /// Declares what the DependencyManager must inject. Each property's attribute states
        /// whether the instance is shared and whether it is optional; the setters are private, and
        /// nothing in this file writes them, so assignment is left to the injection mechanism.
        /// </summary>
        private class DependencyBag : IDependencyInjectable
        {
            #region Properties

            /// <summary>
            /// Required shared single instance: Optional = false marks it as a dependency the bag
            /// must receive. The same settings repeat for every single-instance provider below.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IBehavioralHooks> BehavioralHooksProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ICompilerVersionManager5> CompilerVersionMgrProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceAdapterFactory> DeviceAdapterFactoryProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceConstraintsService> DeviceConstraintsServiceProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceEditorWrapperFactory> DeviceEditorWrapperFactoryProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceHelper> DeviceHelperProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceManager> DeviceManagerProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDiagramEditorService> DiagramEditorServiceProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IEditorHelper> EditorHelperProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IEventManager> EventMgrProvider { get; private set; }

            /// <summary>
            /// The frame form is injected as a proxy; Dependencies reads the proxy's FrameForm
            /// property on each access instead of a provider Value.
            /// </summary>
            [InjectFrameForm]
            public IWinFormWrapperProxy FrameFormProxy { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IGetDeviceBaseName> GetDeviceBaseNameProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IGroupEditorsManager> GroupEditorsMgrProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ILanguageModelUtilities> LanguageModelUtilitiesProvider { get; private set; }

            /// <summary>
            /// The only provider with Shared = false and of the non-shared
            /// IMultipleInstancesProvider type; TryGetMapRangeableTypes uses its TypeGuids rather
            /// than a Value.
            /// </summary>
            [InjectMultipleInstances(Shared = false, Optional = true)]
            public IMultipleInstancesProvider<IMapRangeable> MapRangeableTypesProvider { get; private set; }

            /// <summary>
            /// Optional shared multiple-instance provider whose Value is handed out as
            /// IEnumerable&lt;IMappingDeviceVersions&gt;.
            /// </summary>
            [InjectMultipleInstances(Shared = true, Optional = true)]
            public ISharedMultipleInstancesProvider<IMappingDeviceVersions> MappingDeviceVersionsProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IMappingVariableFactory> MappingVariableFactoryProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<INextoDiagnosticManager> NextoDiagnosticManagerProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<INextoDiagnosticProvider> NextoDiagnosticProviderProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<INextoModuleDescriptionService> NextoModuleDescriptionServiceProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<INextoRacksInformation> NextoRacksInformationProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<NextoSet.INextoSetRepository> NextoSetRepoProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IObjectManager7> ObjectMgrProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgr8Provider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IOemCommonFeatures> OemFeaturesProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

            /// <summary>
            /// Read only through Dependencies.ParameterHelper; AP has no static property for it.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IParameterHelper> ParameterHelperProvider { get; private set; }

            /// <summary>
            /// Optional shared multiple-instance provider; its Value becomes AP.ParameterUpdaters.
            /// </summary>
            [InjectMultipleInstances(Shared = true, Optional = true)]
            public ISharedMultipleInstancesProvider<IParametersUpdater> ParameterUpdatersProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IPreventObjectModification> PreventObjectModificationProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IShapeHandler> ShapeHandlerProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ITargetHelper> TargetHelperProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ITargetSettingsManager> TargetSettingsMgrProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IVisualizationProfileManager> VisualizationProfileMgrProvider { get; private set; }

            #endregion

            #region Methods

            /// <summary>
            /// Required by IDependencyInjectable; the bag does no post-injection work of its own,
            /// so the body is empty.
            /// </summary>
            public void InjectionComplete()
            {
            }

            #endregion
        }

        /// <summary>
        /// IDependencies implementation with no fields: each property re-reads LazyBag.Value and
        /// then the provider's Value, so any caching is left to the bag and its providers.
        /// </summary>
        private class Dependencies : IDependencies
        {
            #region Properties

            /// <summary>
            /// Example of the chain for one service: AP.BehavioralHooks to Deps.BehavioralHooks to
            /// LazyBag.Value.BehavioralHooksProvider.Value; every property below follows the same
            /// steps.
            /// </summary>
            public IBehavioralHooks BehavioralHooks { get { return LazyBag.Value.BehavioralHooksProvider.Value; } }

            public ICompilerVersionManager5 CompilerVersionMgr { get { return LazyBag.Value.CompilerVersionMgrProvider.Value; } }

            public IDeviceAdapterFactory DeviceAdapterFactory { get { return LazyBag.Value.DeviceAdapterFactoryProvider.Value; } }

            public IDeviceConstraintsService DeviceConstraintsService { get { return LazyBag.Value.DeviceConstraintsServiceProvider.Value; } }

            public IDeviceEditorWrapperFactory DeviceEditorWrapperFactory { get { return LazyBag.Value.DeviceEditorWrapperFactoryProvider.Value; } }

            public IDeviceHelper DeviceHelper { get { return LazyBag.Value.DeviceHelperProvider.Value; } }

            public IDeviceManager DeviceManager { get { return LazyBag.Value.DeviceManagerProvider.Value; } }

            public IDeviceRepository DeviceRepository { get { return LazyBag.Value.DeviceRepositoryProvider.Value; } }

            public IDiagramEditorService DiagramEditorService { get { return LazyBag.Value.DiagramEditorServiceProvider.Value; } }

            public IEditorHelper EditorHelper { get { return LazyBag.Value.EditorHelperProvider.Value; } }

            public IEngine3 Engine { get { return LazyBag.Value.EngineProvider.Value; } }

            public IEventManager EventMgr { get { return LazyBag.Value.EventMgrProvider.Value; } }

            /// <summary>
            /// Reads the proxy's FrameForm rather than a provider Value, matching the
            /// InjectFrameForm attribute on the bag.
            /// </summary>
            public IWinFormWrapper FrameForm { get { return LazyBag.Value.FrameFormProxy.FrameForm; } }

            public IGetDeviceBaseName GetDeviceBaseName { get { return LazyBag.Value.GetDeviceBaseNameProvider.Value; } }

            public IGroupEditorsManager GroupEditorsMgr { get { return LazyBag.Value.GroupEditorsMgrProvider.Value; } }

            public ILanguageModelManager LanguageModelMgr { get { return LazyBag.Value.LanguageModelMgrProvider.Value; } }

            public ILanguageModelUtilities LanguageModelUtilities { get { return LazyBag.Value.LanguageModelUtilitiesProvider.Value; } }

            public IEnumerable<IMappingDeviceVersions> MappingDeviceVersions { get { return LazyBag.Value.MappingDeviceVersionsProvider.Value; } }

            public IMappingVariableFactory MappingVariableFactory { get { return LazyBag.Value.MappingVariableFactoryProvider.Value; } }

            public IMessageStorage MessageStorage { get { return LazyBag.Value.MessageStorageProvider.Value; } }

            public INextoDiagnosticManager NextoDiagnosticManager { get { return LazyBag.Value.NextoDiagnosticManagerProvider.Value; } }

            public INextoDiagnosticProvider NextoDiagnosticProvider { get { return LazyBag.Value.NextoDiagnosticProviderProvider.Value; } }

            public INextoModuleDescriptionService NextoModuleDescriptionService { get { return LazyBag.Value.NextoModuleDescriptionServiceProvider.Value; } }

            public INextoRacksInformation NextoRacksInformation { get { return LazyBag.Value.NextoRacksInformationProvider.Value; } }

            public NextoSet.INextoSetRepository NextoSetRepo { get { return LazyBag.Value.NextoSetRepoProvider.Value; } }

            public IObjectManager7 ObjectMgr { get { return LazyBag.Value.ObjectMgrProvider.Value; } }

            public IObjectManager8 ObjectMgr8 { get { return LazyBag.Value.ObjectMgr8Provider.Value; } }

            public IOemCommonFeatures OemFeatures { get { return LazyBag.Value.OemFeaturesProvider.Value; } }

            public IOnlineManager OnlineMgr { get { return LazyBag.Value.OnlineMgrProvider.Value; } }

            public IOptionStorage OptionStorage { get { return LazyBag.Value.OptionStorageProvider.Value; } }

            /// <summary>
            /// The only service this class exposes that AP does not forward.
            /// </summary>
            public IParameterHelper ParameterHelper { get { return LazyBag.Value.ParameterHelperProvider.Value; } }

            public IEnumerable<IParametersUpdater> ParameterUpdaters { get { return LazyBag.Value.ParameterUpdatersProvider.Value; } }

            public IPreventObjectModification PreventObjectModification { get { return LazyBag.Value.PreventObjectModificationProvider.Value; } }

            public IShapeHandler ShapeHandler { get { return LazyBag.Value.ShapeHandlerProvider.Value; } }

            public ITargetHelper TargetHelper { get { return LazyBag.Value.TargetHelperProvider.Value; } }

            public ITargetSettingsManager TargetSettingsMgr { get { return LazyBag.Value.TargetSettingsMgrProvider.Value; } }

            public IVisualizationProfileManager VisualizationProfileMgr { get { return LazyBag.Value.VisualizationProfileMgrProvider.Value; } }

            #endregion

            #region Methods

            /// <summary>
            /// Turns each type GUID known to the map-rangeable provider into a Type through
            /// DependencyManager.GetPlugInType. For example, a provider reporting three GUIDs
            /// yields a three-element sequence, one Type per GUID, produced lazily as it is
            /// enumerated.
            /// </summary>
            public IEnumerable<Type> TryGetMapRangeableTypes()
            {
                return LazyBag.Value.MapRangeableTypesProvider.TypeGuids.Select(DependencyManager.GetPlugInType);
            }
            #endregion

        }

        #endregion
    }
}
