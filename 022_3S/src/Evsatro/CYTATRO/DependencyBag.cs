using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.TargetSettings;
using _3S.ElreVia.Core.Online;
using CodeBase.Helper;

namespace Evsatro.CYTATRO
{
    /// <summary>
    /// Bag with several injections via dependency injector.
    /// </summary>
    internal class DependencyBag : IDependencyInjectable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DependencyBag()
        {
            // Fills every property below through the injector, so they are set only after
            // construction has finished.
            ComponentModelHelper.InjectDependencies(this);
        }

		/// <summary>
		/// Provider to access the language model manager, shared with the engine. Used to access the global access to all registered libraries in the project.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider
		{
			// Private setter: only the dependency injector assigns this value.
			get;
			private set;
		}

		/// <summary>
		/// The engine.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IEngine3> EngineProvider
		{
			get;
			private set;
		}

		/// <summary>
		/// Proxy for the frame form.
		/// </summary>
		[InjectFrameForm]
		public IWinFormWrapperProxy FrameFormProxy
		{
			get;
			private set;
		}

		/// <summary>
		/// Default message storage instance. The messages are stored for every project.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider
		{
			get;
			private set;
		}

		/// <summary>
		/// Enumeration of all instances of type <see cref="IAddressAllocation"/>.
		/// </summary>
		[InjectMultipleInstances]
		public IMultipleInstancesProvider<IAddressAllocation> AddressAllocationProviders
		{
			// Yields every registered address allocation service rather than a single one.
			get;
			private set;
		}

		/// <summary>
		/// The object manager.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider
		{
			get;
			private set;
		}

		/// <summary>
		/// The online manager.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider
		{
			get;
			private set;
		}

		/// <summary>
		/// The target settings manager.
		/// </summary>
		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<ITargetSettingsManager> TargetSettingsManagerProvider
		{
			get;
			private set;
		}

		/// <summary>
		/// This method is called by the dependency injector after all injections are resolved.
		/// </summary>
		public void InjectionComplete()
		{
		}
	}
}
