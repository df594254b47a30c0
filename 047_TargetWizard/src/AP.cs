/*
 * Gives the TargetWizard code static access to host and plug-in services. AP.Deps returns a facade
 * with no state of its own, and each of its members reads LazyBag. The DependencyBag is therefore
 * built, and injection runs, on the first member read, once per application domain and
 * thread-safely by Lazy's default. Every single-instance provider is required (Optional = false),
 * so injection expects each of those services to be registered. The three multiple-instance
 * providers are optional, and their TryCreate members return an empty sequence when the provider
 * was not filled. FrameForm is reached through a proxy that a separate attribute injects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Views;

namespace TargetWizard
{
    /// <summary>
    /// Access point of the part's services; injection runs on the first read of a member.
    /// </summary>
    internal static class AP
    {
        /// <summary>
        /// Deps is a property evaluated on each call, so declaring it above the Lazy fields it
        /// reads is harmless; static field initializers have already run by then.
        /// </summary>
        public static IDependencies Deps => LazyDeps.Value;

        /// <summary>
        /// Creating the facade does nothing costly; it holds no state.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
        /// <summary>
        /// Built through DependencyBag's parameterless constructor, which performs injection.
        /// Lazy's default thread-safety mode guarantees that concurrent first reads run injection
        /// only once.
        /// </summary>
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

        /// <summary>
        /// Each property goes back to the provider on every read, so nothing is cached in the
        /// facade. Services are named by full namespace instead of using directives.
        /// </summary>
        private class Dependencies : IDependencies
        {
            public CdsObjectsHelper.Devices.Services.IAddNewDeviceToProject AddNewDeviceToProject => LazyBag.Value.AddNewDeviceToProjectProvider.Value;
            public TargetWizard.Services.IAddTarget AddTarget => LazyBag.Value.AddTargetProvider.Value;
            public DeviceService.Services.ICreateMatchDeviceCriteria CreateMatchDeviceCriteria => LazyBag.Value.CreateMatchDeviceCriteriaProvider.Value;
            /// <summary>
            /// Typed as the base IEngine interface.
            /// </summary>
            public _3S.ElreVia.Core.IEngine Engine => LazyBag.Value.EngineProvider.Value;
            public TargetWizard.Programs.Services.IGetIecLanguages GetLanguages => LazyBag.Value.GetLanguagesProvider.Value;
            public TargetWizard.Programs.Services.IGetProgramGroups GetPouGroups => LazyBag.Value.GetPouGroupsProvider.Value;
            public TargetWizard.Programs.Services.IIecLanguages IecLanguages => LazyBag.Value.IecLanguagesProvider.Value;
            /// <summary>
            /// Links the wizard to the OEM settings manager, which is one of the required
            /// providers.
            /// </summary>
            public OEMSettings.IOEMSettingsManager OEMSettingsManager => LazyBag.Value.OEMSettingsManagerProvider.Value;
            public _3S.ElreVia.Core.Objects.IObjectManager ObjectMgr => LazyBag.Value.ObjectMgrProvider.Value;
            public _3S.ElreVia.Core.Options.IOptionStorage OptionStorage => LazyBag.Value.OptionStorageProvider.Value;
            /// <summary>
            /// The two scope runners come from separate required providers.
            /// </summary>
            public DependencyInjection.Services.IRunReferencedScope RunReferencedScope => LazyBag.Value.RunReferencedScopeProvider.Value;
            public DependencyInjection.Services.IRunScope RunScope => LazyBag.Value.RunScopeProvider.Value;
            public TargetWizard.TargetPages.SelectTargetPage.Factories.ITargetInfoFactory TargetInfoFactory => LazyBag.Value.TargetInfoFactoryProvider.Value;
            public TargetWizard.TargetPages.SelectTargetPage.Factories.ITargetWizardEntriesFactory TargetWizardEntriesFactory => LazyBag.Value.TargetWizardEntriesFactoryProvider.Value;
            public TargetWizard.Messages.ITargetWizardMessageStorage TargetWizardMessageStorage => LazyBag.Value.TargetWizardMessageStorageProvider.Value;
            public TargetWizard.Options.ITargetWizardOptions TargetWizardOptions => LazyBag.Value.TargetWizardOptionsProvider.Value;
            public ITargetWizardXmlMonitorSetting TargetWizardXmlMonitorSetting => LazyBag.Value.TargetWizardXmlMonitorSettingProvider.Value;
            public ITargetWizardXmlUpdater TargetWizardXmlUpdater => LazyBag.Value.TargetWizardXmlUpdaterProvider.Value;
            public TargetWizard.TargetPages.PageService.IWizardPageValueStoreFactory WizardPageValueStoreFactory => LazyBag.Value.WizardPageValueStoreFactoryProvider.Value;
            public TargetWizard.Fieldbuses.IWizardFieldbusManager WizardFieldbusManager => LazyBag.Value.WizardFieldbusManagerProvider.Value;
            public _3S.ElreVia.Core.Messages.IMessageStorage MessageStorage => LazyBag.Value.MessageStorageProvider.Value;
            public _3S.ElreVia.Core.Messages.IMessageCategory MessageCategory => LazyBag.Value.MessageCategoryProvider.Value;
            /// <summary>
            /// The ?. and ?? turn an optional provider that was never filled into an empty sequence
            /// instead of a NullReferenceException. Create runs on every call, and the provider is
            /// injected with Shared = false.
            /// </summary>
            public IEnumerable<TargetWizard.TargetModels.ITargetWizardModelsInitializer> TryCreateTargetWizardModelsInitializers() => LazyBag.Value.TargetWizardModelsInitializersProvider?.Create() ?? Enumerable.Empty<TargetWizard.TargetModels.ITargetWizardModelsInitializer>();
            /// <summary>
            /// Follows the same null fallback and per-call Create as the member above.
            /// </summary>
            public IEnumerable<TargetWizard.Fieldbuses.IWizardFieldbusProvider> TryCreateWizardFieldbusProviders() => LazyBag.Value.WizardFieldbusProvidersProvider?.Create() ?? Enumerable.Empty<TargetWizard.Fieldbuses.IWizardFieldbusProvider>();
            /// <summary>
            /// Follows the same null fallback and per-call Create as the member above.
            /// </summary>
            public IEnumerable<TargetWizard.TargetPages.IWizardPagesProvider> TryCreateWizardPagesProviders() => LazyBag.Value.WizardPagesProvidersProvider?.Create() ?? Enumerable.Empty<TargetWizard.TargetPages.IWizardPagesProvider>();
            public CdsObjectsHelper.Objects.IFinderFactory FinderFactory => LazyBag.Value.FinderFactoryProvider.Value;
            public CdsObjectsHelper.Editors.IGroupEditorsManager GroupEditorsManager => LazyBag.Value.GroupEditorsManagerProvider.Value;
            public CdsObjectsHelper.Pous.Services.IAddNewPouToProject AddNewPouToProject => LazyBag.Value.AddNewPouToProjectProvider.Value;
            public CdsObjectsHelper.Tasks.Service.IAddNewTaskConfigToProject AddNewTaskConfigToProject => LazyBag.Value.AddNewTaskConfigToProjectProvider.Value;
            public CdsObjectsHelper.Tasks.Service.IAddNewTaskToProject AddNewTaskToProject => LazyBag.Value.AddNewTaskToProjectProvider.Value;
            /// <summary>
            /// Reads the frame form from the proxy at call time, so each read returns the proxy's
            /// current value rather than one captured during injection.
            /// </summary>
            public IWinFormWrapper FrameForm => LazyBag.Value.FrameFormProxy.FrameForm;
        }

        private class DependencyBag : IDependencyInjectable
        {
            /// <summary>
            /// Injection runs in the constructor, so the bag is complete before Lazy publishes it;
            /// GetType() here is always DependencyBag.
            /// </summary>
            public DependencyBag() => ComponentModel.Singleton.InjectDependencies(this, GetType());

            /// <summary>
            /// Optional = false is written out on every single-instance provider, which makes a
            /// missing registration an injection-time matter rather than a null at the call site.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<CdsObjectsHelper.Devices.Services.IAddNewDeviceToProject> AddNewDeviceToProjectProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.Services.IAddTarget> AddTargetProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<DeviceService.Services.ICreateMatchDeviceCriteria> CreateMatchDeviceCriteriaProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<_3S.ElreVia.Core.IEngine> EngineProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.Programs.Services.IGetIecLanguages> GetLanguagesProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.Programs.Services.IGetProgramGroups> GetPouGroupsProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.Programs.Services.IIecLanguages> IecLanguagesProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<OEMSettings.IOEMSettingsManager> OEMSettingsManagerProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Objects.IObjectManager> ObjectMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Options.IOptionStorage> OptionStorageProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<DependencyInjection.Services.IRunReferencedScope> RunReferencedScopeProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<DependencyInjection.Services.IRunScope> RunScopeProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.TargetPages.SelectTargetPage.Factories.ITargetInfoFactory> TargetInfoFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.TargetPages.SelectTargetPage.Factories.ITargetWizardEntriesFactory> TargetWizardEntriesFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.Messages.ITargetWizardMessageStorage> TargetWizardMessageStorageProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.Options.ITargetWizardOptions> TargetWizardOptionsProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<ITargetWizardXmlMonitorSetting> TargetWizardXmlMonitorSettingProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<ITargetWizardXmlUpdater> TargetWizardXmlUpdaterProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.TargetPages.PageService.IWizardPageValueStoreFactory> WizardPageValueStoreFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<TargetWizard.Fieldbuses.IWizardFieldbusManager> WizardFieldbusManagerProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Messages.IMessageStorage> MessageStorageProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Messages.IMessageCategory> MessageCategoryProvider { get; private set; }
            /// <summary>
            /// These three are the only providers with Optional = true and Shared = false; the
            /// TryCreate members handle their being null.
            /// </summary>
            [InjectMultipleInstances(Shared = false, Optional = true)] public IMultipleInstancesProvider<TargetWizard.TargetModels.ITargetWizardModelsInitializer> TargetWizardModelsInitializersProvider { get; private set; }
            [InjectMultipleInstances(Shared = false, Optional = true)] public IMultipleInstancesProvider<TargetWizard.Fieldbuses.IWizardFieldbusProvider> WizardFieldbusProvidersProvider { get; private set; }
            [InjectMultipleInstances(Shared = false, Optional = true)] public IMultipleInstancesProvider<TargetWizard.TargetPages.IWizardPagesProvider> WizardPagesProvidersProvider { get; private set; }
            /// <summary>
            /// This and the following single-instance providers are required like the ones above,
            /// despite being listed after the optional group.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<CdsObjectsHelper.Objects.IFinderFactory> FinderFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<CdsObjectsHelper.Editors.IGroupEditorsManager> GroupEditorsManagerProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<CdsObjectsHelper.Pous.Services.IAddNewPouToProject> AddNewPouToProjectProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<CdsObjectsHelper.Tasks.Service.IAddNewTaskConfigToProject> AddNewTaskConfigToProjectProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)] public ISharedSingleInstanceProvider<CdsObjectsHelper.Tasks.Service.IAddNewTaskToProject> AddNewTaskToProjectProvider { get; private set; }
            /// <summary>
            /// Filled by its own InjectFrameForm attribute and held as a proxy rather than the form
            /// itself.
            /// </summary>
            [InjectFrameForm] public IWinFormWrapperProxy FrameFormProxy { get; private set; }

            /// <summary>
            /// Nothing needs to happen after injection.
            /// </summary>
            public void InjectionComplete()
            {
            }
        }
    }
}
