using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NextoSet;
using NextoSystem;
using NextoSystem.ProjectUpdate.Actions;
using ProjectUpdate;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
	/// <summary>
	/// The project update's step for a Nexto-system target: the Nexto-system update actions run in
	/// the order given; on any other target nothing runs.
	/// </summary>
	[_3S.ElreVia.Core.Components.TypeGuid("{8F40FE87-DA78-4DE8-8BB1-E58E895A83F2}")]
	internal class TargetUpdateActionForNextoSystem : IUpdateProjectAction
	{
		private readonly INextoFinder<INextoSystemTag> finder;
		private readonly IEnumerable<INextoSystemTargetUpdateAction> actions;

		/// <summary>
		/// The update pipeline creates its actions by type GUID; the finder and the actions come
		/// from a scope of the updated controller.
		/// </summary>
		public TargetUpdateActionForNextoSystem()
		{
		}

		public TargetUpdateActionForNextoSystem(INextoFinder<INextoSystemTag> finder, IReadOnlyList<INextoSystemTargetUpdateAction> actions)
		{
			Guard.IsNotNull(finder, nameof(finder));
			Guard.IsNotNull(actions, nameof(actions));
			this.finder = finder;
			this.actions = actions;
		}

		public void Execute()
		{
			if (!finder.IsTarget)
			{
				return;
			}

			foreach (var action in actions)
			{
				action.Execute();
			}
		}

		bool IUpdateProjectAction.Match(_3S.ElreVia.Core.Device.IDeviceIdentification targetIdentification)
		{
			return true;
		}

		UpdateControl IUpdateProjectAction.Execute(IUpdateContext updateContext)
		{
			UpdateCache = updateContext.CacheManager;
			try
			{
				AP.Deps.RunReferencedScope.Execute(updateContext.Finder.PlcDeviceRef, services =>
					new TargetUpdateActionForNextoSystem(services.GetService<INextoFinder<INextoSystemTag>>(), services.GetService<IReadOnlyList<INextoSystemTargetUpdateAction>>()).Execute());
			}
			finally
			{
				UpdateCache = null;
			}

			return UpdateControl.Continue;
		}

		/// <summary>
		/// The devices as they were before the running update, which the scope's services get
		/// (the endianness comparison reads the controller's former identification).
		/// </summary>
		internal static ICacheManager UpdateCache { get; private set; }
	}
}
