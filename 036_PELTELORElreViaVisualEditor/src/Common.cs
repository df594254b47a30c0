namespace PELTELOR.ElreVia.VisualEditor
{
	using System;
	using PELTELOR.ElreVia.Core;
	using PELTELOR.ElreVia.Core.Online;
	using PELTELOR.ElreVia.Core.Objects;
	using PELTELOR.ElreVia.ApplicationObject;
	
	/// <summary>
	/// Holds static helpers only. Being abstract, the class cannot be instantiated.
	/// </summary>
	internal abstract class Common
	{

		#region Static Methods
		/// <summary>
		/// Checks whether a certain application is online and provides the state of that application.
		/// </summary>
		/// <param name="appguid">GUID of the application in question.</param>
		/// <param name="appState">Current state of the application.</param>
		/// <returns>True if the application is online, false otherwise.</returns>
		public static bool IsApplicationOnline(Guid appguid, ref ApplicationState appState)
		{
			// An empty GUID never counts as online. On every false return appState is left as the
			// caller passed it.
			if (appguid == Guid.Empty)
				return false;

			// The object is read from the primary project. If it is not an application, the cast
			// gives null and the method returns false.
			IApplicationObject appObj = APEnvironment.
				ObjectMgr.GetObjectToRead(APEnvironment.Engine.Projects.PrimaryProject.Handle,
				appguid).Object as IApplicationObject;

			if (appObj != null)
			{
				IOnlineApplication onlineApp = APEnvironment.OnlineMgr.GetApplication(appObj.MetaObject.ObjectGuid);
				// Online means logged in. An application the online manager knows but is not
				// logged into counts as offline, and appState is not written.
				if (onlineApp != null && onlineApp.IsLoggedIn)
				{
					appState = onlineApp.ApplicationState;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Assembles the fully qualified name (valid for the environment of the given project views) of a meta object
		/// that stores a visualization, e.g. a visualization meta object that refers to a visualization file.
		/// </summary>
		/// <param name="mosVisu">The <see cref="IMetaObjectStub"/> that stores a visualization.</param>
		/// <param name="iSearchingProjectHandle">Project handle of the view asking for the visu name
		/// (e.g. the parameter visu in a rotating picture element, a library view, an application).</param>
		/// <param name="gdSearchingApp">If <paramref name="iSearchingProjectHandle"/> denotes a library view:
		/// GUID of the application for which globally visible libraries the visualization is referenced in,
		/// otherwise <see cref="Guid.Empty"/>.</param>
		/// <returns>The fully qualified name (a path) of the visualization in the context of the given environment</returns>
		public static string GetQualifiedName(IMetaObjectStub mosVisu, int iSearchingProjectHandle, Guid gdSearchingApp)
		{
			// Rejects null here, before the stub's members are read.
			if (mosVisu == null)
				throw new ArgumentNullException("mosVisu");

			return APEnvironment.CreateVisualizationAlgorithmHelper().GetVisualizationPathWithContext(mosVisu.ProjectHandle, mosVisu.ObjectGuid, iSearchingProjectHandle, gdSearchingApp);
		} 
		#endregion
	}
}
