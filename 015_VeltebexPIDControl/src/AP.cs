/*
 * Gives the PID control code one static access point to the host services it needs, without
 * looking them up until first use. Reading Deps builds a single Dependencies facade. The first
 * member read on that facade builds a DependencyBag, whose constructor asks
 * ComponentModel.Singleton to fill its attributed provider properties. Each facade property then
 * returns the provider's Value, while the two Create methods ask their provider for an object on
 * every call.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.ComponentModel;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Online;
using DeviceBinding.Mappings;
using _3S.ElreVia.STObject;
using _3S.ElreVia.VarDeclObject;
using CodeBase.CommonInterfaces;
using Protocols.PreventModification;

namespace Veltebex.PIDControl
{
	static class AP
    {
		/// <summary>
		/// Lazy&lt;T&gt; with its default constructor is thread-safe, so concurrent first reads
		/// still produce one shared Dependencies instance.
		/// </summary>
		public static IDependencies Deps => LazyDeps.Value;

		/// <summary>
		/// Not cached: each read goes through Engine.Projects, so it reflects whichever project is
		/// primary at the moment of the call.
		/// </summary>
		public static _3S.ElreVia.Core.IProject PrimaryProject => Deps.Engine.Projects.PrimaryProject;

		readonly static Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();
		/// <summary>
		/// Kept separate from LazyDeps, so injection runs only when a Dependencies member is first
		/// read, not when Deps itself is read.
		/// </summary>
		readonly static Lazy<DependencyBag> LazyBag = new Lazy<DependencyBag>();

		/// <summary>
		/// Holds no fields: every property goes back through LazyBag and the provider on each
		/// access.
		/// </summary>
		class Dependencies : IDependencies
        {
			public IEngine3 Engine => LazyBag.Value.EngineProvider.Value;
			public IEventManager EventMgr => LazyBag.Value.EventMgrProvider.Value;
			public ILanguageModelManager LanguageModelMgr => LazyBag.Value.LanguageModelMgrProvider.Value;
			public IMappingVariableFactory MappingVariableFactory => LazyBag.Value.MappingVariableFactoryProvider.Value;
			public IObjectManager8 ObjectMgr => LazyBag.Value.ObjectMgrProvider.Value;
			public IOnlineManager OnlineMgr => LazyBag.Value.OnlineMgrProvider.Value;
			public IOptionStorage OptionStorage => LazyBag.Value.OptionStorageProvider.Value;
			public PIDConstraintsVerifier PIDConstraintsVerifier => LazyBag.Value.PIDConstraintsVerifierProvider.Value;
			public IPreventObjectModification PreventObjectModification => LazyBag.Value.PreventObjectModificationProvider.Value;

			/// <summary>
			/// Calls Create each time instead of reading Value, so callers should keep the returned
			/// object if they need the same one again.
			/// </summary>
			public ISTImplementationObject CreateSTImplementationObject() => LazyBag.Value.STImplementationObjectProvider.Create();
			public ITextVarDeclObject CreateTextVarDeclObject() => LazyBag.Value.TextVarDeclObjectProvider.Create();
		}

		class DependencyBag : IDependencyInjectable
        {
			/// <summary>
			/// Injection runs inside the constructor, so the providers are set before Lazy hands
			/// the bag to any caller.
			/// </summary>
			public DependencyBag() => ComponentModel.Singleton.InjectDependencies(this, GetType());

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IEngine3> EngineProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IEventManager> EventMgrProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<ILanguageModelManager> LanguageModelMgrProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IMappingVariableFactory> MappingVariableFactoryProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IOnlineManager> OnlineMgrProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

			/// <summary>
			/// Resolved by a fixed identifier rather than by type alone.
			/// </summary>
			[InjectSpecificInstance("{2CE4B001-0EE1-4A2E-AA1B-D665D556CA1F}", Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<PIDConstraintsVerifier> PIDConstraintsVerifierProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IPreventObjectModification> PreventObjectModificationProvider { get; private set; }

			[InjectSpecificInstance("{3B83B776-FB25-43B8-99F2-3C507C9143FC}", Shared = false, Optional = false)]
			public ISingleInstanceProvider<ISTImplementationObject> STImplementationObjectProvider { get; private set; }

			[InjectSpecificInstance("{A9ED5B7E-75C5-4651-AF16-D2C27E98CB94}", Shared = false, Optional = false)]
			public ISingleInstanceProvider<ITextVarDeclObject> TextVarDeclObjectProvider { get; private set; }

			/// <summary>
			/// Left empty: the bag does no extra setup after injection.
			/// </summary>
			public void InjectionComplete() { }
		}
	}
}
