/*
 * Gives the plug-in's static code the engine, the main window, the message service and the object
 * manager services, all read from one lazily built DependencyBag. The bag is created on the first
 * read of any member, and its constructor has the component model fill its attributed properties.
 * After that every member reads through the bag's providers on each call, so nothing is cached
 * here except the bag itself.
 */
using System;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.ObjectManagerUtilities;

namespace PELTELOR.ElreVia.ExternalFileObject
{
	/// <summary>
	/// Access of the plug-in to the host's services, through the injected dependency bag.
	/// </summary>
	internal static class APEnvironment
	{
		private static readonly Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());

		internal static IEngine Engine => s_bag.Value.EngineProvider.Value;

		internal static IWinFormWrapper FrameForm => s_bag.Value.FrameFormProxy.FrameForm;

		/// <summary>
		/// Goes through Engine, so it follows whatever engine the provider currently returns.
		/// </summary>
		internal static IMessageService MessageService => Engine.MessageService;

		internal static IObjectManager8 ObjectMgr => s_bag.Value.ObjectMgrProvider.Value;

		internal static IObjectManagerUtilities3 ObjectMgrUtilities => s_bag.Value.ObjectMgrUtilitiesProvider.Value;
	}

	internal class DependencyBag : IDependencyInjectable
	{
		public DependencyBag()
		{
			ComponentModel.Singleton.InjectDependencies(this, GetType());
		}

		public void InjectionComplete()
		{
		}

		[InjectFrameForm]
		public IWinFormWrapperProxy FrameFormProxy { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IEngine> EngineProvider { get; private set; }

		[InjectSingleInstance(Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManager8> ObjectMgrProvider { get; private set; }

		[InjectSpecificInstance("{41892ae0-6612-4007-9931-dd544013765f}", Shared = true)]
		public ISharedSingleInstanceProvider<IObjectManagerUtilities3> ObjectMgrUtilitiesProvider { get; private set; }
	}
}
