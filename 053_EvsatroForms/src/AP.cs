/*
 * Gives the forms assembly static access to shared host services. Deps and most properties go
 * through two thread-safe Lazy instances. Dependencies keeps no state of its own and forwards
 * every read to a DependencyBag. The bag's constructor has the component model fill one provider
 * property per service, and each forwarded read returns that provider's Value. ObjectManager and
 * PreventObjectModification are static initializers, so initializing AP already builds both lazies
 * and resolves those two services.
 */
using System;
using Protocols.PreventModification;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using License.OccurrenceRegistry;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.LanguageModel;
using CdsObjectsHelper.Devices;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.TargetSettings;
using CdsObjectsHelper.Editors;
using Modbus.Server;
using DeviceBinding;

namespace Evsatro.Forms
{
    internal static class AP
    {
        #region Private Fields
        /// <summary>
        /// The default Lazy&lt;T&gt; constructor builds the instance through its parameterless
        /// constructor on the first Value and uses ExecutionAndPublication, so concurrent first
        /// reads still create a single Dependencies.
        /// </summary>
        private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
        /// <summary>
        /// Shared by every Dependencies property. Building it runs the injection once, so a single
        /// filled bag serves all of them.
        /// </summary>
        private static readonly Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();
        #endregion

        /// <summary>
        /// Always returns the one lazily created Dependencies instance; it resolves nothing until
        /// one of its members is read.
        /// </summary>
        public static IDependencies Deps
        {
            get
            {
                return LazyDeps.Value;
            }
        }

        public static _3S.ElreVia.Core.IMessageService MessageService
        {
            // Goes through Deps.Engine on each access instead of caching, so it returns whatever
            // message service the engine exposes at that moment.
            get { return Deps.Engine.MessageService; }
        }

        /// <summary>
        /// Resolved once during type initialization. Unlike TargetSettingsProvider, it is not
        /// looked up again.
        /// </summary>
        /// <summary>Gets the OEM's common features (the wizard's pages read them).</summary>
        public static Evsatro.DiagramEditor.OemSettings.IOemCommonFeatures OemFeatures => Deps.OemFeatures;

        /// <summary>Gets the Nexto system's set, as 051's AP holds it.</summary>
        public static NextoSet.INextoSet NextoSystem => Evsatro.Devices.AP.NextoSystem;

        /// <summary>
        /// Resolved once at type initialization through the instance factory, not through the
        /// DependencyBag injection used by the other members.
        /// </summary>
        public static IPreventObjectModification PreventObjectModification { get; } = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IPreventObjectModification>();

        public static IProject PrimaryProject
        {
            // Looked up on every get, so it always reflects the engine's current primary project.
            get { return Deps.Engine.Projects.PrimaryProject; }
        }
        /// <summary>
        /// Static initializers run in textual order, so this one depends on LazyDeps and LazyBag
        /// being declared above it; moved earlier, it would read a null field. Any exception raised
        /// while building the bag or reading the provider here surfaces as a
        /// TypeInitializationException from AP.
        /// </summary>
        public static IObjectManager8 ObjectManager { get; } = Deps.ObjectMgr;
        /// <summary>
        /// No caching: every read asks the component manager for the instance again.
        /// </summary>
        public static ITargetSettingsProvider2 TargetSettingsProvider => ComponentManager.Singleton.GetSystemInstance<ITargetSettingsProvider2>();

        #region private classes
        /// <summary>
        /// Stateless facade behind Deps. Each member goes to the same injected bag and returns the
        /// current Value of one provider, so the interface stays separate from how the services are
        /// injected.
        /// </summary>
        private class Dependencies : IDependencies
        {
            public _3S.ElreVia.Core.Objects.IObjectManager8 ObjectMgr
            {
                get
                {
                    // Reading LazyBag.Value here triggers the bag's construction and injection on
                    // the first access to any member. The provider's Value is read again on every
                    // call.
                    return LazyBag.Value.ObjectMgrProvider.Value;
                }
            }
            public CdsObjectsHelper.Devices.IParameterHelper ParameterHelper
            {
                get
                {
                    return LazyBag.Value.ParameterHelperProvider.Value;
                }
            }
            public _3S.ElreVia.Core.Online.IOnlineManager OnlineMgr
            {
                get
                {
                    return LazyBag.Value.OnlineMgrProvider.Value;
                }
            }
            public License.OccurrenceRegistry.IOccurrenceRegistryService OccurrenceRegistryService
            {
                get
                {
                    return LazyBag.Value.OccurrenceRegistryServiceProvider.Value;
                }
            }

            public _3S.ElreVia.Core.TargetSettings.ITargetSettingsManager TargetSettingsMgr
            {
                get
                {
                    return LazyBag.Value.TargetSettingsMgrProvider.Value;
                }
            }

            public CdsObjectsHelper.Editors.IEditorHelper EditorHelper
            {
                get
                {
                    return LazyBag.Value.EditorHelperProvider.Value;
                }
            }

            public IEngine Engine
            {
                get
                {
                    return LazyBag.Value.EngineProvider.Value;
                }
            }

            public Modbus.Server.IModbusBindingControlProvider ModbusBindingControlProvider
            {
                get
                {
                    return LazyBag.Value.ModbusBindingControlProviderProvider.Value;
                }
            }
            public IDeviceAdapterFactory DeviceAdapterFactory
            {
                get
                {
                    return LazyBag.Value.DeviceAdapterFactoryProvider.Value;
                }
            }
            public ILanguageModelManager LanguageModelMgr
            {
                get
                {
                    return LazyBag.Value.LanguageModelMgrProvider.Value;
                }
            }

            public OEMSettings.IOEMSettingsManager OEMSettingsMgr
            {
                get
                {
                    return LazyBag.Value.OEMSettingsMgrProvider.Value;
                }
            }

            public _3S.ElreVia.DeviceObject.IDeviceRepository DeviceRepository
            {
                get
                {
                    return LazyBag.Value.DeviceRepositoryProvider.Value;
                }
            }

            /// <summary>
            /// The expression-bodied members below forward the same way as the getters above. The
            /// providers they read are declared with Optional = true in the bag.
            /// </summary>
            public Evsatro.DiagramEditor.OemSettings.IOemCommonFeatures OemFeatures => LazyBag.Value.OemFeaturesProvider.Value;

            /// <summary>
            /// Backed by a multiple-instances provider, so the value is a sequence holding all the
            /// instances that provider supplies.
            /// </summary>
            public System.Collections.Generic.IEnumerable<ProjectUpdate.IUpdateValidator> UpdateValidators => LazyBag.Value.UpdateValidatorsProvider.Value;

            public DeviceService.IDeviceConstraintsService DeviceConstraintsService => LazyBag.Value.DeviceConstraintsServiceProvider.Value;

            public CdsObjectsHelper.Devices.Services.IGetDeviceBaseName GetDeviceBaseName => LazyBag.Value.GetDeviceBaseNameProvider.Value;

            public System.Collections.Generic.IEnumerable<Evsatro.DiagramEditor.IWizardDeviceNameProvider> WizardDeviceNameProviders => LazyBag.Value.WizardDeviceNameProvidersProvider.Value;

            public Evsatro.DiagramEditor.Wizard.IoConfiguration.IIoConfigurationManager IoConfigurationManager => LazyBag.Value.IoConfigurationManagerProvider.Value;
        }

        /// <summary>
        /// Holds one provider per service. Setters are private, so only the injection started in
        /// the constructor assigns them.
        /// </summary>
        private class DependencyBag : IDependencyInjectable
        {
            public DependencyBag()
            {
                // Passing GetType() has the component model inject into this type's attributed
                // properties. Because this runs inside the constructor, the providers are assigned
                // before LazyBag.Value hands the bag out.
                ComponentModel.Singleton.InjectDependencies(this, GetType());
            }
            /// <summary>
            /// Providers from here through DeviceRepositoryProvider use Optional = false; those
            /// declared after it use Optional = true.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IParameterHelper> ParameterHelperProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider { get; private set; }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IOccurrenceRegistryService> OccurrenceRegistryServiceProvider
            {
                get;
                private set;
            }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ITargetSettingsManager> TargetSettingsMgrProvider
            {
                get; private set;
            }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IEditorHelper> EditorHelperProvider
            {
                get; private set;
            }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IEngine> EngineProvider
            {
                get; private set;
            }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IModbusBindingControlProvider> ModbusBindingControlProviderProvider
            {
                get; private set;
            }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<IDeviceAdapterFactory> DeviceAdapterFactoryProvider
            {
                get;
                private set;
            }
            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider
            {
                get; private set;
            }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<OEMSettings.IOEMSettingsManager> OEMSettingsMgrProvider
            {
                get; private set;
            }

            [InjectSingleInstance(Shared = true, Optional = false)]
            public ISharedSingleInstanceProvider<_3S.ElreVia.DeviceObject.IDeviceRepository> DeviceRepositoryProvider
            {
                get; private set;
            }

            /// <summary>
            /// First of the Optional = true providers. AP.OemFeatures reads it through
            /// Dependencies.OemFeatures.
            /// </summary>
            [InjectSingleInstance(Shared = true, Optional = true)]
            public ISharedSingleInstanceProvider<Evsatro.DiagramEditor.OemSettings.IOemCommonFeatures> OemFeaturesProvider { get; private set; }

            /// <summary>
            /// Multiple-instances injection. The provider's Value is the sequence exposed as
            /// Dependencies.UpdateValidators.
            /// </summary>
            [InjectMultipleInstances(Shared = true, Optional = true)]
            public ISharedMultipleInstancesProvider<ProjectUpdate.IUpdateValidator> UpdateValidatorsProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = true)]
            public ISharedSingleInstanceProvider<DeviceService.IDeviceConstraintsService> DeviceConstraintsServiceProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = true)]
            public ISharedSingleInstanceProvider<CdsObjectsHelper.Devices.Services.IGetDeviceBaseName> GetDeviceBaseNameProvider { get; private set; }

            [InjectMultipleInstances(Shared = true, Optional = true)]
            public ISharedMultipleInstancesProvider<Evsatro.DiagramEditor.IWizardDeviceNameProvider> WizardDeviceNameProvidersProvider { get; private set; }

            [InjectSingleInstance(Shared = true, Optional = true)]
            public ISharedSingleInstanceProvider<Evsatro.DiagramEditor.Wizard.IoConfiguration.IIoConfigurationManager> IoConfigurationManagerProvider { get; private set; }

            /// <summary>
            /// Required by IDependencyInjectable. Nothing is done here because every property is
            /// consumed later through its provider instead of being copied out when injection
            /// finishes.
            /// </summary>
            public void InjectionComplete()
            {
            }
        }
        #endregion
    }
}
