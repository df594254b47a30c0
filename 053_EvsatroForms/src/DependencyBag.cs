/*
 * Gathers shared service providers so the forms code can reach them through one object. The
 * constructor passes the new instance to the component-model helper, which fills the attributed
 * properties. The InjectionComplete callback from the interface has nothing further to do. Every
 * provider is declared shared. All but one resolve a single instance, while the
 * profile-constraints entry resolves multiple implementations. Callers read a provider property
 * and then ask it for its instance.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;
using Evsatro.DiagramEditor.OemSettings;
using Evsatro.DiagramEditor;
using CdsObjectsHelper;
using NextoSet;
using DeviceService;
using OEMSettings;

namespace Evsatro.Forms
{
    internal class DependencyBag : IDependencyInjectable
    {
        public DependencyBag()
        {
            // Because injection runs inside the constructor, a new bag needs no separate setup
            // call before its providers are read.
            CodeBase.Helper.ComponentModelHelper.InjectDependencies(this);
        }

        /// <summary>
        /// Setters are private, so these properties are set only by injection or by code in this
        /// class.
        /// </summary>
        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<IDeviceRepository> DeviceRepositoryProvider { get; private set; }

        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<IDeviceConstraintsService> DeviceConstraintsServiceProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<Evsatro.DiagramEditor.Wizard.IoConfiguration.IIoConfigurationManager> IoConfigurationManagerProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<_3S.ElreVia.Core.IEngine> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<_3S.ElreVia.Core.LanguageModel.ILanguageModelManager> LanguageModelMgrProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<CdsObjectsHelper.IObjectHelper> ObjectHelperProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<License.OccurrenceRegistry.IOccurrenceRegistryService> OccurrenceRegistryServiceProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOemCommonFeatures> OemCommonFeaturesProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Objects.IObjectManager8> ObjectMgrProvider { get; private set; }

        /// <summary>
        /// Named without the Provider suffix, yet it holds a provider like its neighbours, not the
        /// manager itself.
        /// </summary>
        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<OEMSettings.IOEMSettingsManager> OEMSettingsManager { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<_3S.ElreVia.Core.Online.IOnlineManager> OnlineMgrProvider { get; private set; }

        /// <summary>
        /// This is the only multiple-instances entry, so it can supply several
        /// IProfileConstraintsProvider implementations rather than just one.
        /// </summary>
        [InjectMultipleInstances(Shared = true)]
        public ISharedMultipleInstancesProvider<IProfileConstraintsProvider> ProfileConstraintsProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<INextoSetRepository> NextoSetRepositoryProvider { get; private set; }

        [InjectSingleInstance(Shared=true)]
        public ISharedSingleInstanceProvider<IStorageFormat> StorageFormatProvider { get; private set; }

        /// <summary>
        /// Required by IDependencyInjectable; it is empty, so nothing runs after injection
        /// finishes.
        /// </summary>
        public void InjectionComplete()
        {}
    }
}
