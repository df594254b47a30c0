using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Look-ups of the project event watcher and the visualisation collector (written from their callers): which
	/// visualisations can be instantiated on their own, the visualisation manager of an application, the objects
	/// below a device or an application.
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// Whether the fix that leaves out of the instantiation the visualisations that cannot be instantiated on their
		/// own is in the compiler version (3.3.3.1 on).
		/// </summary>
		public static bool InstantiationBugfix33301Included
		{
			get { return APEnvironment.CompilerVersionMgr.CompilerVersionGreaterEq(3, 3, 3, 1); }
		}

		/// <summary>
		/// Whether the visualisation can be instantiated on its own: its interface declares no entries, whose
		/// values only an instance's caller (a frame, a dialog's opener) can hand.
		/// </summary>
		public static bool IsInstantiatableVisualization(IMetaObjectStub mosVisu)
		{
			IVisualObject vo = APEnvironment.ObjectMgr.GetObjectToRead(mosVisu.ProjectHandle, mosVisu.ObjectGuid).Object as IVisualObject;
			if (vo == null)
				return false;
			VisualInterfaceService service = new VisualInterfaceService();
			service.Initialize(vo);
			return service.GetVariables(GetVariablesRequest.ForInputDefinition).Length == 0;
		}

		/// <summary>The applications at any depth below the device, the visualisation managers and the visualisations below those.</summary>
		public static void GetAllDeviceApplicationsVisuManagersAndVisualizations(IMetaObjectStub mosDevice, ref List<IMetaObjectStub> lstApplications, ref List<IMetaObjectStub> lstVisuManagers, ref List<IMetaObjectStub> lstVisualizations)
		{
			foreach (Guid gdChild in mosDevice.SubObjectGuids)
			{
				IMetaObjectStub mosChild = APEnvironment.ObjectMgr.GetMetaObjectStub(mosDevice.ProjectHandle, gdChild);
				if (typeof(ApplicationObject.IApplicationObject).IsAssignableFrom(mosChild.ObjectType))
				{
					lstApplications.Add(mosChild);
					foreach (Guid gdBelow in mosChild.SubObjectGuids)
					{
						IMetaObjectStub mosBelow = APEnvironment.ObjectMgr.GetMetaObjectStub(mosChild.ProjectHandle, gdBelow);
						if (typeof(IVisualManagerObject).IsAssignableFrom(mosBelow.ObjectType))
							lstVisuManagers.Add(mosBelow);
					}
					foreach (IMetaObjectStub mosVisu in FindObjectsByType(mosChild.ProjectHandle, typeof(IVisualObject), mosChild.ObjectGuid))
						lstVisualizations.Add(mosVisu);
				}
				GetAllDeviceApplicationsVisuManagersAndVisualizations(mosChild, ref lstApplications, ref lstVisuManagers, ref lstVisualizations);
			}
		}

		/// <summary>The objects of type T at any depth below the object.</summary>
		public static IEnumerable<T> GetAllObjectsOfTypeBelow<T>(int nProjectHandle, Guid gdBelow)
		{
			List<T> lstObjects = new List<T>();
			foreach (IMetaObjectStub mos in FindObjectsByType(nProjectHandle, typeof(T), gdBelow))
				lstObjects.Add((T)APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, mos.ObjectGuid).Object);
			return lstObjects;
		}

		private static readonly HashSet<int> s_version3130UpdatedProjects = new HashSet<int>();

		/// <summary>
		/// Once for the primary project: the language models visualisations of versions before 3.1.3.0 carried
		/// cached with them are dropped, so each visualisation's model is made from the visualisation as it is.
		/// </summary>
		public static void DoVersion3130Updates()
		{
			Core.IProject project = APEnvironment.Engine.Projects.PrimaryProject;
			if (project == null || !s_version3130UpdatedProjects.Add(project.Handle))
				return;
			foreach (IMetaObjectStub mosVisu in FindObjectsByType(project.Handle, typeof(IVisualObject)))
				APEnvironment.LanguageModelMgr.RemoveLanguageModelOfObject(mosVisu.ProjectHandle, mosVisu.ObjectGuid);
		}
	}
}
