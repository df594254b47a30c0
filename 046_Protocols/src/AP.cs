/*
 * Gives the Protocols code one static place to reach host services. Reading AP.Deps only creates
 * Dependencies, a facade with no state of its own. The first read of one of its members makes
 * LazyBag create the DependencyBag, whose constructor asks the component model to fill the
 * provider properties. Each facade member then reads a provider's Value, or calls Create, on every
 * access, and nothing is cached here. As a result, the component model must be ready before the
 * first member read, but not when the type is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.TargetSettings;
using CdsObjectsHelper.Editors;
using CodeBase.CommonInterfaces;
using DeviceBinding;
using DeviceBinding.Mappings;
using Protocols.AdjustingMappings;
using Protocols.DataLocation;
using Protocols.Diagnostic;
using Protocols.PreventModification;

namespace Protocols
{
    /// <summary>
    /// Static access point to the services the Protocols plug-in is given. The bag is built on
    /// first use, so the types can be loaded before the component model is ready.
    /// </summary>
    internal static class AP
    {
        /// <summary>
        /// Lazy&lt;T&gt; without a factory builds the bag through its parameterless constructor. By
        /// default it is thread-safe, so concurrent first reads run injection only once.
        /// </summary>
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();
        /// <summary>
        /// Building the facade costs nothing; it only forwards to LazyBag.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();

        /// <summary>
        /// Reading Deps itself never triggers injection; only reading one of its members does.
        /// </summary>
        public static IDependencies Deps => LazyDeps.Value;

        /// <summary>
        /// Resolves the engine on every read, so it always reflects the engine's current primary
        /// project.
        /// </summary>
        public static IProject PrimaryProject => Deps.Engine.Projects.PrimaryProject;

        /// <summary>The diagnostic variable settings of the plug-ins that claim the project.</summary>
        public static IEnumerable<IDiagnosticVariableSettings> GetDiagnosticVariableSettingsByProject(int projectHandle)
        {
            // The filter is deferred: the provider's Value is read and IsMatch runs only when the
            // caller enumerates, and again on every enumeration.
            return Deps.DiagnosticVariableSettings.Where(s => s.IsMatch(projectHandle));
        }

        /// <summary>
        /// Each property goes back to LazyBag.Value and the provider on every read, so whatever
        /// instance the provider returns at that moment is passed straight through.
        /// </summary>
        private sealed class Dependencies : IDependencies
        {
            public IDeviceAdapterFactory DeviceAdapterFactory => LazyBag.Value.DeviceAdapterFactoryProvider.Value;

            public IDeviceEditorWrapperFactory DeviceEditorWrapperFactory => LazyBag.Value.DeviceEditorWrapperFactoryProvider.Value;

            public IDeviceRepository DeviceRepository => LazyBag.Value.DeviceRepositoryProvider.Value;

            public IEngine3 Engine => LazyBag.Value.EngineProvider.Value;

            public IEventManager EventMgr => LazyBag.Value.EventMgrProvider.Value;

            public IGroupEditorsManager GroupEditorsMgr => LazyBag.Value.GroupEditorsMgrProvider.Value;

            public ILanguageModelManager21 LanguageModelMgr => LazyBag.Value.LanguageModelMgrProvider.Value;

            public IObjectManager8 ObjectMgr => LazyBag.Value.ObjectMgrProvider.Value;

            public IOptionStorage OptionStorage => LazyBag.Value.OptionStorageProvider.Value;

            public ITargetSettingsManager2 TargetSettingsMgr => LazyBag.Value.TargetSettingsMgrProvider.Value;

            public IEnumerable<IMappingAdjusterFactory> MappingAdjusterFactories => LazyBag.Value.MappingAdjusterFactoriesProvider.Value;

            public IMappingVariableFactory MappingVariableFactory => LazyBag.Value.MappingVariableFactoryProvider.Value;

            [Obsolete("Legacy code. It was kept only to allow opening of old projects.")]
            public IEnumerable<IOverridePreventModificationProperty> OverridePreventModificationProperty => LazyBag.Value.OverridePreventModificationPropertyProvider.Value;

            public IEnumerable<IOverridePreventModification> OverridePreventModifications => LazyBag.Value.OverridePreventModificationsProvider.Value;

            public IPreventObjectModification PreventObjectModification => LazyBag.Value.PreventObjectModificationProvider.Value;

            /// <summary>
            /// Its provider is one of those injected with Optional = true.
            /// </summary>
            public ISeparatedDiagnosticVariable SeparatedDiagnosticVariableOrNull => LazyBag.Value.SeparatedDiagnosticVariableProvider.Value;

            public IStoreDiagnosticVariable StoreDiagnosticVariable => LazyBag.Value.StoreDiagnosticVariableProvider.Value;

            public IEnumerable<IDiagnosticVariableSettings> DiagnosticVariableSettings => LazyBag.Value.DiagnosticVariableSettingsProvider.Value;

            public IEnumerable<IBindingTypeProvider> UpdateParameterAddressType => LazyBag.Value.UpdateParameterAddressTypeProvider.Value;

            /// <summary>
            /// The three TryCreate members call Create on providers injected without Shared, unlike
            /// the Value members above, which read shared providers.
            /// </summary>
            public IEnumerable<IDataLocationProvider> TryCreateDataLocationProviders() => LazyBag.Value.DataLocationProvidersProvider.Create();

            public IEnumerable<IDiagnosticVariableFormPluginProvider> TryCreateDiagnosticVariableFormPluginProviders() => LazyBag.Value.DiagnosticVariableFormPluginProvidersProvider.Create();

            public IEnumerable<IServerDiagnosticProvider> TryCreateServerDiagnosticProviders() => LazyBag.Value.ServerDiagnosticProvidersProvider.Create();
        }

        /// <summary>Holds the providers the component model fills in; injection runs in the constructor.</summary>
        private sealed class DependencyBag : IDependencyInjectable
        {
            /// <summary>
            /// Injection runs inside the constructor, so the bag is already filled when Lazy
            /// publishes it to other threads.
            /// </summary>
            public DependencyBag()
            {
                // GetType() passes the runtime type, which for this sealed class is always
                // DependencyBag.
                ComponentModel.Singleton.InjectDependencies(this, GetType());
            }

            /// <summary>
            /// Nothing needs to happen after injection.
            /// </summary>
            public void InjectionComplete()
            {
            }

            /// <summary>
            /// Optional = true is set for the device adapter factory, device editor wrapper
            /// factory, group editors manager, mapping variable factory, separated diagnostic
            /// variable and every multiple-instance provider. The others carry no Optional setting.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = true)] public ISharedSingleInstanceProvider<IDeviceAdapterFactory> DeviceAdapterFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = true)] public ISharedSingleInstanceProvider<IDeviceEditorWrapperFactory> DeviceEditorWrapperFactoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<IEventManager> EventMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = true)] public ISharedSingleInstanceProvider<IGroupEditorsManager> GroupEditorsMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<ILanguageModelManager21> LanguageModelMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<ITargetSettingsManager2> TargetSettingsMgrProvider { get; private set; }
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<IMappingAdjusterFactory> MappingAdjusterFactoriesProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = true)] public ISharedSingleInstanceProvider<IMappingVariableFactory> MappingVariableFactoryProvider { get; private set; }
#pragma warning disable CS0618
            /// <summary>
            /// CS0618 is disabled only around this property because its type is marked Obsolete.
            /// </summary>
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<IOverridePreventModificationProperty> OverridePreventModificationPropertyProvider { get; private set; }
#pragma warning restore CS0618
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<IOverridePreventModification> OverridePreventModificationsProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<IPreventObjectModification> PreventObjectModificationProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = true)] public ISharedSingleInstanceProvider<ISeparatedDiagnosticVariable> SeparatedDiagnosticVariableProvider { get; private set; }
            [InjectSingleInstance(Shared = true)] public ISharedSingleInstanceProvider<IStoreDiagnosticVariable> StoreDiagnosticVariableProvider { get; private set; }
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<IDiagnosticVariableSettings> DiagnosticVariableSettingsProvider { get; private set; }
            [InjectMultipleInstances(Shared = true, Optional = true)] public ISharedMultipleInstancesProvider<IBindingTypeProvider> UpdateParameterAddressTypeProvider { get; private set; }
            /// <summary>
            /// These last three are the only providers without Shared = true, and they are the ones
            /// the TryCreate members use.
            /// </summary>
            [InjectMultipleInstances(Optional = true)] public IMultipleInstancesProvider<IDataLocationProvider> DataLocationProvidersProvider { get; private set; }
            [InjectMultipleInstances(Optional = true)] public IMultipleInstancesProvider<IDiagnosticVariableFormPluginProvider> DiagnosticVariableFormPluginProvidersProvider { get; private set; }
            [InjectMultipleInstances(Optional = true)] public IMultipleInstancesProvider<IServerDiagnosticProvider> ServerDiagnosticProvidersProvider { get; private set; }
        }
    }
}
