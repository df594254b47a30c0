/*
 * Gives the plug-in static access to its core services. Each public property of AP goes through
 * one lazily created Dependencies object, which reads the matching provider from a DependencyBag
 * obtained from DependencyManager.Create and marked with injection attributes. Nothing along this
 * chain is cached beyond the two lazy objects, so every property read repeats the lookup.
 * CommandMgr and PrimaryProject are built on Engine. CommonSplashFactory, in the same namespace,
 * turns a given SplashOptions into a SplashForm.
 */
namespace MasterTool
{
	using System;
	using System.Windows.Forms;

#pragma warning disable CS0618 // Type or member is obsolete
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.ComponentModel;
	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.LanguageModel;
	using _3S.ElreVia.Core.Messages;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.Core.Options;
	using _3S.ElreVia.Core.Views;
#pragma warning restore CS0618 // Type or member is obsolete

	using Evsatro.DiagramEditor.OemSettings;
	
	using CodeDependency;
	using Crash;

	using MasterLogging;
	using NetExtensions;

	/// <summary>
	/// Shortcuts to core services, plug-in settings and keyboard shortcuts.
	/// Every property lookup is a method call. So use it carefully.
	/// </summary>
	internal static class AP
	{
		/// <summary>
		/// The first read creates the single Dependencies instance through Lazy&lt;T&gt;'s
		/// parameterless constructor, which is thread-safe by default; later reads reuse it.
		/// </summary>
		public static IDependencies Deps {
			get {
				return LazyDeps.Value;
			}
		}

		// Core components
		public static IEngine2 Engine {
			get {
				// Each read walks Deps, then LazyBag.Value, then EngineProvider.Value.
				return Deps.Engine;
			}
		}
		public static IWinFormWrapper FrameForm {
			get {
				return Deps.FrameForm;
			}
		}
		public static IMessageStorage MessageStorage {
			get {
				return Deps.MessageStorage;
			}
		}
		public static IObjectManager ObjectMgr {
			get {
				return Deps.ObjectMgr;
			}
		}
		public static IOemCommonFeatures OemFeatures {
			get {
				return Deps.OemFeatures;
			}
		}
		public static IOptionStorage OptionStorage {
			get {
				return Deps.OptionStorage;
			}
		}

		// Aggregation properties

		public static ICommandManager2 CommandMgr {
			// The cast throws InvalidCastException if the engine's command manager does not
			// implement ICommandManager2.
			get { return (ICommandManager2)Engine.CommandManager; }
		}
		public static IProject PrimaryProject {
			// Goes through Engine, Projects and PrimaryProject on every read, so a caller that
			// needs the project repeatedly should keep it in a local.
			get { return Engine.Projects.PrimaryProject; }
		}

		/// <summary>
		/// Both static fields are initialized before any member of AP can run, so Dependencies can
		/// read LazyBag without checking for null.
		/// </summary>
		private static readonly Lazy<Dependencies> LazyDeps = new Lazy<Dependencies>();

		private static readonly ILazy<DependencyBag> LazyBag = DependencyManager.Create<DependencyBag>();
		
		/// <summary>
		/// Stores no service itself; each member asks the bag's provider on every call, so the
		/// provider decides which instance comes back.
		/// </summary>
		private class Dependencies : IDependencies
		{
			public IEngine2 Engine => LazyBag.Value.EngineProvider.Value;

			/// <summary>
			/// The frame form comes from a proxy's FrameForm property rather than from a provider's
			/// Value.
			/// </summary>
			public IWinFormWrapper FrameForm => LazyBag.Value.FrameFormProxy.FrameForm;

			public IMessageStorage MessageStorage => LazyBag.Value.MessageStorageProvider.Value;

			public IObjectManager ObjectMgr => LazyBag.Value.ObjectMgrProvider.Value;

			public IOemCommonFeatures OemFeatures => LazyBag.Value.OemFeaturesProvider.Value;

			public IOptionStorage OptionStorage => LazyBag.Value.OptionStorageProvider.Value;
		}

		/// <summary>
		/// Its properties have private setters and are filled by whatever processes the injection
		/// attributes; each single-instance provider is marked Shared and not Optional.
		/// </summary>
		private class DependencyBag : IDependencyInjectable
		{
			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IEngine2> EngineProvider { get; private set; }

			[InjectFrameForm]
			public IWinFormWrapperProxy FrameFormProxy { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IMessageStorage> MessageStorageProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IObjectManager> ObjectMgrProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IOemCommonFeatures> OemFeaturesProvider { get; private set; }

			[InjectSingleInstance(Shared = true, Optional = false)]
			public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

			/// <summary>
			/// Required by IDependencyInjectable and does no work after injection.
			/// </summary>
			public void InjectionComplete()
			{
			}
		}
	}

	public class CommonSplashFactory : ISplashFactory
	{
		private readonly SplashOptions options;

		public CommonSplashFactory(SplashOptions options)
		{
			// A null options argument is rejected here, so CreateSplash never passes null on.
			Contracts.RequireArgNotNull(options, "options");

			this.options = options;
		}

		public ISplash CreateSplash()
		{
			// Returns a new SplashForm on each call, built from the same options object.
			return new SplashForm(options);
		}
	}
}
