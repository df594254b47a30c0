using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using static _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.TaskConfig;

namespace Veltebex.PIDControl {	
	[TypeGuid("{c89ff164-2ad7-4941-9104-ff276924c12e}")]
	[SystemInterfaceAttribute("PIDControlTaskMgr")]
	public class PIDControlTaskMgr {
		/// <summary>
		/// PID tasks are recognized only by this name prefix; renaming a task without it moves it
		/// to FindAllNotPidTasks.
		/// </summary>
		public static IEnumerable<ITaskObject> FindAllPidTasks(int projectHandle) {
			
			// For all objects of the current project:
			foreach(Guid guidObject in ObjectMgr.GetAllObjects(projectHandle)) {
				// GetAllObjects may list GUIDs that no longer resolve, so each is checked before
				// its stub is read.
				if(ObjectMgr.ExistsObject(projectHandle, guidObject)) {
					// Get an the object for the corresponding GUID:
					var metaStub = ObjectMgr.GetMetaObjectStub(projectHandle, guidObject);
					
					// Is assignable to the ITaskObject interface or not:
					if(typeof(ITaskObject).IsAssignableFrom(metaStub.ObjectType)) {
						string name = metaStub.Name;

						if (name.StartsWith("ATPid11efa6fa_")) {
							yield return ObjectMgr.GetObjectToRead(projectHandle, guidObject).Object as ITaskObject;
						}
					}
				}
			}
		}

		/// <summary>
		/// Exact complement of FindAllPidTasks across task objects; the prefix literal must stay
		/// identical in both.
		/// </summary>
		public static IEnumerable<ITaskObject> FindAllNotPidTasks(int projectHandle) {

			// For all objects of the current project:
			foreach (Guid guidObject in ObjectMgr.GetAllObjects(projectHandle)) {
				if (ObjectMgr.ExistsObject(projectHandle, guidObject)) {
					// Get an the object for the corresponding GUID:
					var metaStub = ObjectMgr.GetMetaObjectStub(projectHandle, guidObject);

					// Is assignable to the ITaskObject interface or not:
					if (typeof(ITaskObject).IsAssignableFrom(metaStub.ObjectType)) {
						string name = metaStub.Name;

						if (!name.StartsWith("ATPid11efa6fa_")) {
							yield return ObjectMgr.GetObjectToRead(projectHandle, guidObject).Object as ITaskObject;
						}
					}
				}
			}
		}

		/// <summary>
		/// PID tasks with no POU assigned.
		/// </summary>
		public static IEnumerable<ITaskObject> FindAllEmptyPidTasks(int projectHandle) {

			foreach (var task in FindAllPidTasks(projectHandle)) {
				if (task.POUs.Count == 0) {
					yield return task;
				}
			}
		}

		/// <summary>
		/// Case-sensitive exact name match against the task's POU list.
		/// </summary>
		public static bool ContainsPou(ITaskObject task, string pouName) {

			foreach (IPouObject pou in task.POUs) {
				if (pou.Name == pouName) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if any task in the project, PID-prefixed or not, runs a POU named pidName.
		/// </summary>
		public static bool IsTaskAssociated(int projectHandle, string pidName) {

			// For all objects of the current project:
			foreach (Guid guidObject in ObjectMgr.GetAllObjects(projectHandle)) {
				if (ObjectMgr.ExistsObject(projectHandle, guidObject)) {
					// Get an the object for the corresponding GUID:
					var metaStub = ObjectMgr.GetMetaObjectStub(projectHandle, guidObject);

					// Is assignable to the ITaskObject interface or not:
					if (typeof(ITaskObject).IsAssignableFrom(metaStub.ObjectType)) {
						if (ContainsPou(ObjectMgr.GetObjectToRead(projectHandle, guidObject).Object as ITaskObject, pidName)) {
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The tasks without the PID prefix that belong to the given application.
		/// </summary>
		public static IEnumerable<ITaskObject> FindAllNotPidTasksFrom(IMetaObjectStub application) {
			foreach (ITaskObject task in FindAllNotPidTasks(application.ProjectHandle)) {
				IMetaObjectStub taskApplication = CodeObject.Finder.GetApplicationFrom(CodeObject.Stubber.ToStub(task));
				if (taskApplication != null && taskApplication.ObjectGuid == application.ObjectGuid) {
					yield return task;
				}
			}
		}
	}
}
