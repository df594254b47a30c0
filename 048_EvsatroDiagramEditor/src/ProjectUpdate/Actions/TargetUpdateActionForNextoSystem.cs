using System.Collections.Generic;
using NextoSet;
using NextoSystem;
using NextoSystem.ProjectUpdate.Actions;
using ProjectUpdate;

namespace Evsatro.DiagramEditor.ProjectUpdate.Actions
{
	/// <summary>
	/// The project update's step for a Nexto-system target: the Nexto-system update actions run in
	/// the order given; on any other target nothing runs. The update pipeline creates it by type
	/// GUID; the finder and the actions come from a scope of the updated controller.
	/// </summary>
	[_3S.ElreVia.Core.Components.TypeGuid("{8F40FE87-DA78-4DE8-8BB1-E58E895A83F2}")]
	internal class TargetUpdateActionForNextoSystem : IUpdateProjectAction
	{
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
					new NextoSystemTargetActions<INextoSystemTargetUpdateAction>(services.GetService<INextoFinder<INextoSystemTag>>(), services.GetService<IReadOnlyList<INextoSystemTargetUpdateAction>>(), action => action.Execute()).Execute());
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
