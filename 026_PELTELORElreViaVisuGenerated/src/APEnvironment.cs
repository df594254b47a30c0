using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// Static access point of the runtime model builder to the environment's services; it builds into
	/// the visualisation assembly, so it takes them from the visual object's environment.
	/// </summary>
	internal static class APEnvironment
	{
		internal static ILanguageModelManager21 LanguageModelMgr => PELTELOR.ElreVia.VisualObject.APEnvironment.LanguageModelMgr;

		internal static IOnlineManager2 OnlineMgr => PELTELOR.ElreVia.VisualObject.APEnvironment.OnlineMgr;

		internal static IVisualObjectWrapper CreateVisualObjectWrapper() { return s_bag.Value.VisualObjectWrapperProvider.Create(); }

		internal static IVisualInterfaceService3 CreateVisualInterfaceService() { return (IVisualInterfaceService3)s_bag.Value.VisualInterfaceServiceProvider.Create(); }

		internal static IVisualisationParameters3 CreateVisualisationParameters() { return new Assignments.VisualisationParameters(); }

		internal static PELTELOR.ElreVia.Core.Objects.IObjectManager14 ObjectMgr => PELTELOR.ElreVia.VisualObject.APEnvironment.ObjectMgr;

		internal static PELTELOR.ElreVia.ImagePool.IImagePoolSearcher2 CreateImagePoolSearcher() { return PELTELOR.ElreVia.VisualObject.APEnvironment.CreateImagePoolSearcher(); }

		/// <summary>An instance of the class the component manager holds under the type GUID.</summary>
		internal static object Create(System.Guid typeGuid) { return PELTELOR.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance(typeGuid); }

		static System.Lazy<Bag> s_bag = new System.Lazy<Bag>(() => new Bag());

		/// <summary>The services this part creates anew for each use, injected by their type GUIDs.</summary>
		private sealed class Bag : IDependencyInjectable
		{
			public Bag()
			{
				ComponentModel.Singleton.InjectDependencies(this, GetType());
			}

			public void InjectionComplete()
			{
			}

			[InjectSpecificInstance("{67EAB42D-DE50-4124-9CAC-CDF1E1765924}")]
			public ISingleInstanceProvider<IVisualObjectWrapper> VisualObjectWrapperProvider { get; private set; }

			[InjectSpecificInstance("{45B724B3-D433-4D3D-BD0D-71042292ED0B}")]
			public ISingleInstanceProvider<IVisualInterfaceService> VisualInterfaceServiceProvider { get; private set; }
		}
	}
}
