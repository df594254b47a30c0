/*
 * Gives the rest of the assembly static access to host services that arrive by dependency
 * injection. A read such as AP.Engine goes to Deps, a lazily created Dependencies object, which
 * reads LazyBag.Value and then the matching provider's Value. The DependencyBag is created on the
 * first service read and fills all of its provider properties in its constructor, so every later
 * read reuses those same providers. Only TargetSettingsProvider leaves this chain and asks the
 * component manager directly. NextoSystem, NextoXF, PrimaryProject and GetProjectStructure are
 * helpers built on top of the injected services.
 */
namespace Evsatro.Devices
{
    using System;
    using System.Collections.Generic;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.DiagramEditor;
    using Evsatro.DiagramEditor.Licensing;
    using Evsatro.DiagramEditor.VickieDevices;
    using CdsObjectsHelper.Devices;
    using CdsObjectsHelper.Devices.Services;
    using CdsObjectsHelper.Editors;
    using CodeBase.CommonInterfaces;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.ComponentModel;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Messages;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Views;
    using DependencyInjection;
    using DependencyInjection.Services;
    using global::ProjectUpdate;
    using Protocols.PreventModification;
    using _3S.ElreVia.Core.Options;
    using Protocols.UpdateParameters;
    using _3S.ElreVia.Core.Online;
    using Evsatro.DiagramEditor.OemSettings;
    using _3S.ElreVia.Core.TargetSettings;
    using CdsObjectsHelper;
    using DeviceBinding;
    using DeviceBinding.Mappings;
    using DeviceService;
    using _3S.ElreVia.VisualElemRepository.Profiles;
    using Evsatro.DiagramEditor.Wizard.TargetProfile.Services;
    using NextoSet;

    internal static class AP
    {
        /// <summary>
        /// Each read returns the one Dependencies instance that LazyDeps creates on first access.
        /// Creating it does no injection work, because the bag is only built when one of its
        /// service properties is read.
        /// </summary>
        public static IDependencies Deps
        {
            get { return LazyDeps.Value; }
        }

        /// <summary>
        /// Asks the set repository again on every read and keeps nothing. The type argument decides
        /// which set comes back: NextoSet.INextoTag here, and NextoXF.INextoXFTag in the property
        /// below.
        /// </summary>
        public static INextoSet NextoSystem
        {
            get { return Deps.NextoSetRepo.GetNextoSet<NextoSet.INextoTag>(); }
        }

        public static INextoSet NextoXF
        {
            get { return Deps.NextoSetRepo.GetNextoSet<NextoXF.INextoXFTag>(); }
        }

        /// <summary>
        /// Resolved through Engine.Projects on each read, so a caller sees whichever project is
        /// primary at the moment of the call, not the one that was primary when AP was first used.
        /// </summary>
        public static IProject PrimaryProject
        {
            get { return Deps.Engine.Projects.PrimaryProject; }
        }

        // Shortcuts to the dependencies that the files importing AP statically read by name (as the
        // older copy of AP offered them).
        public static IEditorHelper EditorHelper { get { return Deps.EditorHelper; } }

        /// <summary>
        /// Like every shortcut in this group, this adds no caching of its own. It is exactly
        /// Deps.Engine, which ends in EngineProvider.Value on the bag.
        /// </summary>
        public static IEngine3 Engine { get { return Deps.Engine; } }

        public static ILicenseFeatures LicenseFeatures { get { return Deps.LicenseFeatures; } }

        public static INextoDiagnosticManager NextoDiagnosticManager { get { return Deps.NextoDiagnosticManager; } }

        public static INextoModuleDescriptionService NextoModuleDescriptionService { get { return Deps.NextoModuleDescriptionService; } }

        /// <summary>
        /// ObjectMgr and ObjectMgr8 come from two separate providers on the bag.
        /// GetProjectStructure below uses the IObjectManager8 one.
        /// </summary>
        public static IObjectManager7 ObjectMgr { get { return Deps.ObjectMgr; } }

        public static IDeviceRepository DeviceRepository { get { return Deps.DeviceRepository; } }

        public static IOemCommonFeatures OemFeatures { get { return Deps.OemFeatures; } }

        public static IObjectManager8 ObjectMgr8 { get { return Deps.ObjectMgr8; } }

        public static IDeviceAdapterFactory DeviceAdapterFactory { get { return Deps.DeviceAdapterFactory; } }

        public static IDeviceConstraintsService DeviceConstraintsService { get { return Deps.DeviceConstraintsService; } }

        public static IDiagramEditorService DiagramEditorService { get { return Deps.DiagramEditorService; } }

        /// <summary>
        /// FrameForm is the one dependency read through a proxy instead of a single-instance
        /// provider. See FrameFormProxy on the bag.
        /// </summary>
        public static IWinFormWrapper FrameForm { get { return Deps.FrameForm; } }

        /// <summary>
        /// Its provider is one of the two injected as optional multiple instances, so the value is
        /// a sequence rather than a single service.
        /// </summary>
        public static IEnumerable<IParametersUpdater> ParameterUpdaters { get { return Deps.ParameterUpdaters; } }

        public static IPreventObjectModification PreventObjectModification { get { return Deps.PreventObjectModification; } }

        public static ITargetHelper TargetHelper { get { return Deps.TargetHelper; } }

        public static ITargetSettingsManager TargetSettingsMgr { get { return Deps.TargetSettingsMgr; } }

        /// <summary>
        /// Fetched from the component manager on every read, not through the dependency bag.
        /// </summary>
        public static ITargetSettingsProvider2 TargetSettingsProvider
        {
            // Because this property does not go through LazyBag, reading it never triggers the
            // bag's construction or injection.
            get { return _3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<ITargetSettingsProvider2>(); }
        }

        /// <summary>
        /// Asks ObjectMgr8 for the structure of the project with the given handle and casts the
        /// result to IProjectStructure2. The explicit cast throws InvalidCastException if the
        /// returned object lacks that interface, and it passes a null result through as null.
        /// </summary>
        public static IProjectStructure2 GetProjectStructure(int projectHandle)
        {
            return (IProjectStructure2)Deps.ObjectMgr8.GetProjectStructure(projectHandle);
        }

        /// <summary>
        /// Both fields use Lazy&lt;T&gt; with its parameterless constructor. The value is therefore
        /// built with the type's public parameterless constructor and, in the default thread-safety
        /// mode, only once, even when several threads read it first at the same time.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
        /// <summary>
        /// Kept separate from LazyDeps. Creating Dependencies does nothing, and the bag, whose
        /// constructor runs the injection, is built only when the first service property on
        /// Dependencies is read.
        /// </summary>
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        /// <summary>
        /// A stateless pass-through for IDependencies. Every property dereferences LazyBag.Value
        /// and then the matching provider's Value on each call, so nothing is cached at this level
        /// and any reuse of instances depends on the provider.
        /// </summary>
        private class Dependencies : IDependencies
        {
            public IBehavioralHooks BehavioralHooks
            {
                get { return LazyBag.Value.BehavioralHooksProvider.Value; }
            }

            public ICompilerVersionManager5 CompilerVersionMgr
            {
                get { return LazyBag.Value.CompilerVersionMgrProvider.Value; }
            }

            public IDeviceAdapterFactory DeviceAdapterFactory
            {
                get { return LazyBag.Value.DeviceAdapterFactoryProvider.Value; }
            }

            public IDeviceConstraintsService DeviceConstraintsService
            {
                get { return LazyBag.Value.DeviceConstraintsServiceProvider.Value; }
            }

            public IDeviceEditorWrapperFactory DeviceEditorWrapperFactory
            {
                get { return LazyBag.Value.DeviceEditorWrapperFactoryProvider.Value; }
            }

            public IDeviceHelper DeviceHelper
            {
                get { return LazyBag.Value.DeviceHelperProvider.Value; }
            }

            public IDeviceManager DeviceManager
            {
                get { return LazyBag.Value.DeviceManagerProvider.Value; }
            }

            public IDeviceRepository DeviceRepository
            {
                get { return LazyBag.Value.DeviceRepositoryProvider.Value; }
            }

            public IDiagramEditorService DiagramEditorService
            {
                get { return LazyBag.Value.DiagramEditorServiceProvider.Value; }
            }

            public IEditorHelper EditorHelper
            {
                get { return LazyBag.Value.EditorHelperProvider.Value; }
            }

            public IEngine3 Engine
            {
                get { return LazyBag.Value.EngineProvider.Value; }
            }

            public IEventManager EventMgr
            {
                get { return LazyBag.Value.EventMgrProvider.Value; }
            }

            /// <summary>
            /// Unlike its neighbours, this reads FrameForm from the injected proxy. The bag
            /// receives that proxy through InjectFrameForm rather than InjectSingleInstance.
            /// </summary>
            public IWinFormWrapper FrameForm
            {
                get { return LazyBag.Value.FrameFormProxy.FrameForm; }
            }

            public IGetTargetProfileKindFrom GetTargetProfileKindFrom
            {
                get { return LazyBag.Value.GetTargetProfileKindFromProvider.Value; }
            }

            public IGetTargetProfileNameFrom GetTargetProfileNameFrom
            {
                get { return LazyBag.Value.GetTargetProfileNameFromProvider.Value; }
            }

            public IGetUniqueDeviceName GetUniqueDeviceName
            {
                get { return LazyBag.Value.GetUniqueDeviceNameProvider.Value; }
            }

            public ILanguageModelManager LanguageModelMgr
            {
                get { return LazyBag.Value.LanguageModelMgrProvider.Value; }
            }

            public ILicenseFeatures LicenseFeatures
            {
                get { return LazyBag.Value.LicenseFeaturesProvider.Value; }
            }

            /// <summary>
            /// Backed by a multiple-instances provider, so the value is a sequence of the
            /// registered IMappingDeviceVersions implementations. MappingOldDevicesVersions in this
            /// assembly implements that interface.
            /// </summary>
            public IEnumerable<IMappingDeviceVersions> MappingDeviceVersions
            {
                get { return LazyBag.Value.MappingDeviceVersionsProvider.Value; }
            }

            public IMappingVariableFactory MappingVariableFactory
            {
                get { return LazyBag.Value.MappingVariableFactoryProvider.Value; }
            }

            public IMessageStorage MessageStorage
            {
                get { return LazyBag.Value.MessageStorageProvider.Value; }
            }

            public INextoDevicesManager NextoDevicesManager
            {
                get { return LazyBag.Value.NextoDevicesManagerProvider.Value; }
            }

            public INextoDiagnosticManager NextoDiagnosticManager
            {
                get { return LazyBag.Value.NextoDiagnosticManagerProvider.Value; }
            }

            public INextoModuleDescriptionService NextoModuleDescriptionService
            {
                get { return LazyBag.Value.NextoModuleDescriptionServiceProvider.Value; }
            }

            public INextoSetRepository NextoSetRepo
            {
                get { return LazyBag.Value.NextoSetRepoProvider.Value; }
            }

            public IObjectManager7 ObjectMgr
            {
                get { return LazyBag.Value.ObjectMgrProvider.Value; }
            }

            public IObjectManager8 ObjectMgr8
            {
                get { return LazyBag.Value.ObjectMgr8Provider.Value; }
            }

            public IOemCommonFeatures OemFeatures
            {
                get { return LazyBag.Value.OemFeaturesProvider.Value; }
            }

            public IOnlineManager OnlineMgr
            {
                get { return LazyBag.Value.OnlineMgrProvider.Value; }
            }

            public IOptionStorage OptionStorage
            {
                get { return LazyBag.Value.OptionStorageProvider.Value; }
            }

            public IParameterHelper ParameterHelper
            {
                get { return LazyBag.Value.ParameterHelperProvider.Value; }
            }

            /// <summary>
            /// Also a sequence from a multiple-instances provider. The AP.ParameterUpdaters
            /// shortcut forwards to this property.
            /// </summary>
            public IEnumerable<IParametersUpdater> ParameterUpdaters
            {
                get { return LazyBag.Value.ParameterUpdatersProvider.Value; }
            }

            public IPreventObjectModification PreventObjectModification
            {
                get { return LazyBag.Value.PreventObjectModificationProvider.Value; }
            }

            public IResolveDeviceBaseName ResolveDeviceBaseName
            {
                get { return LazyBag.Value.ResolveDeviceBaseNameProvider.Value; }
            }

            public IRunReferencedScope RunReferencedScope
            {
                get { return LazyBag.Value.RunReferencedScopeProvider.Value; }
            }

            public ShapeMakerManager.IShapeHandler ShapeHandler
            {
                get { return LazyBag.Value.ShapeHandlerProvider.Value; }
            }

            public ITargetSettingsManager TargetSettingsMgr
            {
                get { return LazyBag.Value.TargetSettingsMgrProvider.Value; }
            }

            public ITargetUpdateInformationProvider TargetUpdateInfo
            {
                get { return LazyBag.Value.TargetUpdateInfoProvider.Value; }
            }

            public IVisualizationProfileManager VisualizationProfileMgr
            {
                get { return LazyBag.Value.VisualizationProfileMgrProvider.Value; }
            }

            public ITargetHelper TargetHelper
            {
                get { return LazyBag.Value.TargetHelperProvider.Value; }
            }
        }

        /// <summary>
        /// Holds the providers that the component model fills in. Each property has a private
        /// setter and an attribute that names how it is injected, and the class keeps no other
        /// state.
        /// </summary>
        private class DependencyBag : IDependencyInjectable
        {
            public DependencyBag()
            {
                // Injection runs here, inside the constructor. Every provider property is
                // therefore set before LazyBag.Value hands the bag to any Dependencies property.
                // The runtime type is passed along with the instance.
                ComponentModel.Singleton.InjectDependencies(this, GetType());
            }

            // --- class properties
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IBehavioralHooks> BehavioralHooksProvider { get; private set; }
            /// <summary>
            /// Every single-instance service in this list uses Shared = true and Optional = false.
            /// Only the two InjectMultipleInstances entries and the frame-form proxy are declared
            /// differently.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ICompilerVersionManager5> CompilerVersionMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceAdapterFactory> DeviceAdapterFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceConstraintsService> DeviceConstraintsServiceProvider { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IDeviceEditorWrapperFactory> DeviceEditorWrapperFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceHelper> DeviceHelperProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceManager> DeviceManagerProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDiagramEditorService> DiagramEditorServiceProvider { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IEditorHelper> EditorHelperProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IEventManager> EventMgrProvider { get; private set; }
            /// <summary>
            /// The frame form comes as a proxy. Dependencies.FrameForm reads the proxy's FrameForm
            /// on each access rather than a provider's Value.
            /// </summary>
            [InjectFrameForm]
            public IWinFormWrapperProxy FrameFormProxy { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IGetTargetProfileKindFrom> GetTargetProfileKindFromProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IGetTargetProfileNameFrom> GetTargetProfileNameFromProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IGetUniqueDeviceName> GetUniqueDeviceNameProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ILicenseFeatures> LicenseFeaturesProvider { get; private set; }
            /// <summary>
            /// One of the two properties injected as multiple instances with Optional = true. It
            /// backs Dependencies.MappingDeviceVersions.
            /// </summary>
            [InjectMultipleInstances(Shared = true, Optional = true)]
            public ISharedMultipleInstancesProvider<IMappingDeviceVersions> MappingDeviceVersionsProvider { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IMappingVariableFactory> MappingVariableFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<INextoDevicesManager> NextoDevicesManagerProvider { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<INextoDiagnosticManager> NextoDiagnosticManagerProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<INextoModuleDescriptionService> NextoModuleDescriptionServiceProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<INextoSetRepository> NextoSetRepoProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IObjectManager7> ObjectMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgr8Provider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IOemCommonFeatures> OemFeaturesProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IParameterHelper> ParameterHelperProvider { get; private set; }
            /// <summary>
            /// The other optional multiple-instances provider. It backs
            /// Dependencies.ParameterUpdaters and, through it, AP.ParameterUpdaters.
            /// </summary>
            [InjectMultipleInstances(Shared = true, Optional = true)]
            public ISharedMultipleInstancesProvider<IParametersUpdater> ParameterUpdatersProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IPreventObjectModification> PreventObjectModificationProvider { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IResolveDeviceBaseName> ResolveDeviceBaseNameProvider { get; private set; }
            [InjectSingleInstance(Shared=true, Optional=false)]
            public ISharedSingleInstanceProvider<IRunReferencedScope> RunReferencedScopeProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ShapeMakerManager.IShapeHandler> ShapeHandlerProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ITargetSettingsManager> TargetSettingsMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ITargetUpdateInformationProvider> TargetUpdateInfoProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IVisualizationProfileManager> VisualizationProfileMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ITargetHelper> TargetHelperProvider { get; private set; }

            /// <summary>
            /// Required by IDependencyInjectable. The bag needs no work after its properties are
            /// set, so the body is empty.
            /// </summary>
            public void InjectionComplete()
            { }
        }

        /// <summary>
        /// These two shortcuts sit after the nested classes, but they forward to Deps exactly like
        /// the ones near the top.
        /// </summary>
        public static ILanguageModelManager LanguageModelMgr { get { return Deps.LanguageModelMgr; } }

        public static IBehavioralHooks BehavioralHooks { get { return Deps.BehavioralHooks; } }
    }
}
