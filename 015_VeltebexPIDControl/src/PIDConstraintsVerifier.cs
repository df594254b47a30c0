/*
 * Keeps the primary project's PID tasks in step with its PID control objects and reports broken
 * rules as compilation error messages. Once all system instances exist, the class subscribes to
 * compile, application login and object rename events. Compile and login both run one verification
 * pass over the primary project. The pass strips stale entries from PID tasks, gives each
 * automatic PID a task named after its sample time (reusing empty PID tasks before creating cyclic
 * ones), removes non-automatic PIDs from such tasks, and deletes empty PID tasks while the
 * application is logged out. Renames are copied into POU entries of non-PID tasks, and static
 * helpers let other code query or remove a PID's entries in those user tasks.
 */
namespace Veltebex.PIDControl
{
	using System;
	using System.Collections.Generic;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.LanguageModel;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.Core.Online;
	using _3S.ElreVia.Core.Messages;
	using _3S.ElreVia.TaskConfig;
	using CodeBase;
	using CodeBase.Messages;
	using CodeBase.Helper;
	using CodeObject;

	using Veltebex.PIDControl.Resources;
	using CodeBase.Extensions;

	[TypeGuid(PIDConstraintsVerifier.TypeGuidText)]
	[SystemInterface("Veltebex.PIDControl.PIDConstraintsVerifier")]
	public class PIDConstraintsVerifier : ISystemInstanceRequiresInitialization
	{
		/// <summary>
		/// Declared as a constant so the TypeGuid attribute on the class can refer to it.
		/// </summary>
		public const string TypeGuidText = "{2ce4b001-0ee1-4a2e-aa1b-d665d556ca1f}";

		public const int SetPointPosition = 1;
		public const int ProcessVariablePosition = 2;
		public const int ManipuledVariablePosition = 3;

		#region ISystemInstanceRequiresInitialization implementation

		/// <summary>
		/// Subscriptions are made only here, so none of the verification or rename handling runs
		/// until the host calls this method.
		/// </summary>
		public void OnAllSystemInstancesAvailable()
		{
			// Compile and login share one handler body, so a build and a login both re-run the
			// whole task verification.
			AP.Deps.EventMgr.BeforeCompile += this.OnBeforeCompile;
			AP.Deps.OnlineMgr.BeforeApplicationLogin += this.OnBeforeApplicationLogin;
			AP.Deps.ObjectMgr.ObjectRenamed += this.OnObjectRenamed;
		}

		#endregion

		/// <summary>
		/// Reports against the primary project with Error severity and returns the message it
		/// stored. RemoveEmptyTasks passes an application id rather than a PID object id.
		/// </summary>
		public IMessage NotifyError(Guid objectId, string message)
		{
			IMessage msg = new Message(AP.PrimaryProject.Handle, objectId, message, Severity.Error);
			PIDConstraintsVerifier.InsertMessage(msg);

			return msg;
		}

		private static void InsertMessage(IMessage message)
		{
			CompilationMessageStore.AddMessage(message);
		}

		/// <summary>
		/// Lazy iterator: each pass over the result re-runs the object manager query, and
		/// VerifyAllPidTasks walks it more than once. Only objects that still exist and whose stub
		/// type is PIDControlObject or derived from it are loaded.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		public static IEnumerable<PIDControlObject> FindAllPidObjects(int projectHandle)
		{
			foreach (Guid metaObjectGuid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
			{
				if (AP.Deps.ObjectMgr.ExistsObject(projectHandle, metaObjectGuid))
				{
					IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, metaObjectGuid);
					if (typeof(PIDControlObject).IsAssignableFrom(metaObjectStub.ObjectType))
					{
						yield return AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, metaObjectGuid).Object as PIDControlObject;
					}
				}
			}
		}

		/// <summary>
		/// Same filter as FindAllPidObjects, but it is run once and collected into a list.
		/// </summary>
		[Obsolete("MULTI-TARGET. Don't use. Re-evaluate the code.")]
		public static List<PIDControlObject> FindPidObjects(int projectHandle)
		{
			List<PIDControlObject> pidControls = new List<PIDControlObject>();

			foreach (Guid metaObjectGuid in AP.Deps.ObjectMgr.GetAllObjects(projectHandle))
			{
				if (AP.Deps.ObjectMgr.ExistsObject(projectHandle, metaObjectGuid))
				{
					IMetaObjectStub metaObjectStub = AP.Deps.ObjectMgr.GetMetaObjectStub(projectHandle, metaObjectGuid);
					if (typeof(PIDControlObject).IsAssignableFrom(metaObjectStub.ObjectType))
					{
						pidControls.Add(AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, metaObjectGuid).Object as PIDControlObject);
					}
				}
			}

			return pidControls;
		}

		/// <summary>
		/// Returns true when any non-PID task of the primary project lists a POU with exactly this
		/// name (ordinal, case-sensitive). With no project or no active application, it returns
		/// false.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		public static bool AnyAssociatedUserTask(string pouName)
		{
			IProject project = AP.Deps.Engine.Projects.PrimaryProject;
			if (project == null || project.ActiveApplication == Guid.Empty)
			{
				return false;
			}

			IEnumerable<ITaskObject> tasksList = PIDControlTaskMgr.FindAllNotPidTasks(project.Handle);
			foreach (ITaskObject taskObject in tasksList)
			{
				foreach (IPouObject pouObject in taskObject.POUs)
				{
					if (pouObject.Name == pouName)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Linear search by meta-object name with ordinal equality. The first match wins, and null
		/// means no PID has that name.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		private static PIDControlObject FindPidControl(IEnumerable<PIDControlObject> pidControls, string pidName)
		{
			foreach (PIDControlObject pid in pidControls)
			{
				if (pid.MetaObject.Name == pidName)
				{
					return pid;
				}
			}
			return null;
		}

		private void OnBeforeApplicationLogin(object sender, OnlineCancelEventArgs e)
		{
			VerifyAllPidTasks(AP.PrimaryProject);
		}

		/// <summary>
		/// Does nothing without a project or an active application, so compile and login then go
		/// ahead with tasks unchanged.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		private void VerifyAllPidTasks(IProject project)
		{
			if (project == null || project.ActiveApplication == Guid.Empty)
			{
				return;
			}

			IOEMCustomization oem = AP.Deps.Engine.OEMCustomization;
			int projectHandle = project.Handle;
			// Stale entries are stripped before any association, so a PID whose sample time
			// changed first leaves its old task and can then be placed in the task for its new
			// name.
			IEnumerable<PIDControlObject> pidControls = FindAllPidObjects(projectHandle);
			RemoveInvalidPous(projectHandle, pidControls);

			// One enumerator serves the whole loop, so each empty PID task it yields is handed to
			// at most one PID that has no matching task.
			IEnumerator<ITaskObject> _notPidsEmptyTasks = PIDControlTaskMgr.FindAllEmptyPidTasks(projectHandle).GetEnumerator();

			foreach (PIDControlObject pid in pidControls)
			{
				// PIDs whose sample times give the same task name share that one task.
				string taskName = TaskHelper.GetTaskName(pid.SampleTime);
				ITaskObject task = TaskHelper.FindTaskByName(projectHandle, taskName);

				// When the OEM setting exists and is false, automatic association is forbidden. An
				// automatic PID then only produces an error, and no task is changed for it in this
				// pass.
				if (oem.HasValue("PIDControl", "EnableAutomaticTaskAssociation")
					&& !oem.GetBoolValue("PIDControl", "EnableAutomaticTaskAssociation")
					&& pid.AutomaticTask)
				{
					NotifyError(pid.MetaObject.ObjectGuid, string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.Strings.PIDConstraintsVerifier_RedundantProjectAutomaticTaskAssociation, pid.MetaObject.Name));
				}
				else if (pid.AutomaticTask || task != null)
				{

					// A block that does not want automatic association but already has a matching
					// task has only its own entry removed from that task; tasks left empty are
					// removed after the loop.
					if (!pid.AutomaticTask && task != null)
					{
						if (PIDControlTaskMgr.ContainsPou(task, pid.MetaObject.Name))
						{
							IMetaObject taskMetaEditable = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, task.MetaObject.ObjectGuid);
							ITaskObject taskObjEditable = taskMetaEditable.Object as ITaskObject;

							// If several entries carry the name, the last one's index remains. For
							// example, with entries [P, Q, P] and P removed, the index is 2, so
							// only that entry goes.
							int index = -1;
							foreach (IPouObject curItem in taskObjEditable.POUs)
							{
								if (curItem.Name == pid.MetaObject.Name)
									index = taskObjEditable.POUs.IndexOf(curItem);
							}
							if (index != -1)
								taskObjEditable.POUs.RemoveAt(index);

							// Commits the edited task through the object manager. The removal is
							// lost without this call.
							AP.Deps.ObjectMgr.SetObject(taskMetaEditable, true);
						}
					}

					else
					{
						// Reached only for automatic PIDs. With no task of the expected name, the
						// next empty PID task is given this PID's sample and watchdog times;
						// otherwise a new cyclic task with that name is created.
						if (task == null)
						{
							if (_notPidsEmptyTasks.MoveNext())
							{
								task = TaskHelper.SetTaskInterval(projectHandle, _notPidsEmptyTasks.Current.MetaObject.ObjectGuid, pid.SampleTime, pid.WatchDogTime);
							}

							else
							{
								task = TaskHelper.CreateAndInsertTask(projectHandle, taskName, KindOfTask.Cyclic, pid.SampleTime, pid.WatchDogTime);
							}
						}
						// The null check covers a helper that returns no task. The ContainsPou
						// check stops a PID from being listed twice when its task already holds
						// it.
						if (task != null && !PIDControlTaskMgr.ContainsPou(task, pid.MetaObject.Name))
						{
							IMetaObject taskMetaEditable = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, task.MetaObject.ObjectGuid);

							ITaskObject taskObjEditable = taskMetaEditable.Object as ITaskObject;
							taskObjEditable.POUs.Add(taskObjEditable.CreatePOU(pid.MetaObject.Name));

							AP.Deps.ObjectMgr.SetObject(taskMetaEditable, true);
						}
					}
				}
			}

			// Runs as a fresh query after the loop, so tasks that the removals above left without
			// entries are also considered.
			RemoveEmptyTasks(projectHandle);
		}

		/// <summary>
		/// Runs over PID tasks only. Non-PID user tasks are handled by the static helpers below.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		private void RemoveInvalidPous(int projectHandle, IEnumerable<PIDControlObject> pidControls)
		{
			foreach (ITaskObject taskObject in PIDControlTaskMgr.FindAllPidTasks(projectHandle))
			{
				List<IPouObject> removePous = new List<IPouObject>();

				foreach (IPouObject pou in taskObject.POUs)
				{
					var pid = FindPidControl(pidControls, pou.Name);
					// An entry goes when no PID has its name, or when its PID's sample time now
					// maps to a different task name. In the second case, the loop afterwards adds
					// it to the correct task if it is automatic.
					if (pid == null
						|| (pid != null && TaskHelper.GetTaskName(pid.SampleTime) != taskObject.Name))
						removePous.Add(pou);
				}

				if (removePous.Count > 0)
				{
					// Starts from the read-only task's meta object to get a modifiable meta object
					// for the same task.
					IMetaObject projectMetaEditable = (taskObject as IObject).MetaObject;

					IMetaObject taskMetaEditable = AP.Deps.ObjectMgr.GetObjectToModify(projectMetaEditable);
					ITaskObject taskObjEditable = taskMetaEditable.Object as ITaskObject;

					foreach (IPouObject pou in removePous)
					{

						// As in VerifyAllPidTasks, the last entry with a matching name gives the
						// index that is removed.
						int index = -1;
						foreach (IPouObject curItem in taskObjEditable.POUs)
						{
							if (pou.Name.Equals(curItem.Name))
								index = taskObjEditable.POUs.IndexOf(curItem);
						}
						// Se a POU estiver aramazendo em outra Task e não em ambas (esse cenário
						// acontece quando existe uma POU que é uma FB_NAME_PID e há outro bloco
						// do tipo PID nessa POU sendo que cada um está em uma task diferente.
						if (index.Equals(-1))
							taskObjEditable.POUs.Remove(pou);
						else
							taskObjEditable.POUs.RemoveAt(index);
					}

					// One save per task, after all of its stale entries are removed.
					AP.Deps.ObjectMgr.SetObject(taskMetaEditable, true);
				}
			}
		}

		/// <summary>
		/// Deletion happens only while the active application is not logged in. At the first empty
		/// task met while logged in, an error is reported on the application's id and the rest are
		/// kept.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		private void RemoveEmptyTasks(int projectHandle)
		{
			foreach (ITaskObject taskObject in PIDControlTaskMgr.FindAllEmptyPidTasks(projectHandle))
			{
				Guid guid = AP.Deps.Engine.Projects.GetProjectByHandle(projectHandle).ActiveApplication;

				if (!(AP.Deps.OnlineMgr.GetApplication(guid) as IOnlineApplication11).IsLoggedIn)
				{
					AP.Deps.ObjectMgr.RemoveObject(taskObject.MetaObject.ProjectHandle, taskObject.MetaObject.ObjectGuid);
				}
				else
				{
					NotifyError(guid, Veltebex.PIDControl.Properties.Resources.BuildingError_Notification);
					return;
				}
			}
		}

		/// <summary>
		/// Aborting the compile is not shown; this handler only rearranges tasks and adds error
		/// messages.
		/// </summary>
		void OnBeforeCompile(object sender, CompileEventArgs e)
		{
			IProject project = AP.PrimaryProject;
			VerifyAllPidTasks(project);
		}

		/// <summary>
		/// Runs for every rename, not only for PIDs, so any POU entry in a user task with the old
		/// name follows the new name.
		/// </summary>
		void OnObjectRenamed(object sender, ObjectRenamedEventArgs e)
		{
			RenamePidControlFromUserTasksFrom(CodeObject.Stubber.ToStub(e.ProjectHandle, e.ObjectGuid), e.OldName,
				e.NewName);
		}

		/// <summary>
		/// Public entry point. It acts on the primary project only when it has an active
		/// application.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		public static void RemovePidControlFromUserTasks(string pidName)
		{
			IProject project = AP.Deps.Engine.Projects.PrimaryProject;
			if (project == null || project.ActiveApplication == Guid.Empty)
			{
				return;
			}

			int projectHandle = project.Handle;
			IEnumerable<PIDControlObject> pidControls = FindAllPidObjects(projectHandle);
			PIDControlObject automaticPidControl = FindPidControl(pidControls, pidName);
			// If no PID has this name, there is nothing to remove from the user tasks.
			if (automaticPidControl == null)
				return;

			RemoveAutoPidsFromUserTasks(projectHandle, automaticPidControl);
		}

		/// <summary>
		/// Dado um objeto, e reutiliza esse objeto para obter o ApplicationObject que o aloca.
		/// Acha todas as tasks que não são do tipo PID dentro desse ApplicationObject e renomeia o valor oldName para newNameNa
		/// em cada uma dessas tasks que a contiver.
		/// </summary>
		/// <param name="referenceStub"></param>
		/// <param name="oldName"></param>
		/// <param name="newName">Mudança para o nome da POU.</param>
		public static void RenamePidControlFromUserTasksFrom(IMetaObjectStub referenceStub, string oldName, string newName)
		{
			// The renamed object's own application is used, not the primary project; objects
			// outside any application are ignored.
			IMetaObjectStub application = Finder.GetApplicationFrom(referenceStub);
			if (application == null)
				return;

			var foundTaskObjects = PIDControlTaskMgr.FindAllNotPidTasksFrom(application);

			foreach (ITaskObject taskObject in foundTaskObjects)
			{
				if (PIDControlTaskMgr.ContainsPou(taskObject, oldName))
				{
					RenamePouFromTask(taskObject, oldName, newName);
				}
			}
		}

		/// <summary>
		/// Edits through a generic editor on the task's stub and saves through
		/// TryModifyAndSaveObject.
		/// </summary>
		private static void RenamePouFromTask(ITaskObject taskObject, string oldName, string newName)
		{
			var stubTask = taskObject.ToStub();

			var editorTask = EditorHelper.ToGenericEditor(stubTask);

			editorTask.TryModifyAndSaveObject((IEditor editor) =>
			{
				var editableTaskObject = editor.GetObject<ITaskObject>(true);

				foreach (var POU in editableTaskObject.POUs)
				{
					// Matching here ignores case, unlike the ordinal comparisons elsewhere in the
					// class.
					if (POU.Name.Equals(oldName, StringComparison.OrdinalIgnoreCase))
					{
						POU.Name = newName;
						// Leaves the lambda after the first renamed entry, so later duplicates
						// keep the old name.
						return;
					}
				}
			});
		}

		/// <summary>
		/// Searches non-PID tasks only. Entries in PID tasks are left to VerifyAllPidTasks.
		/// </summary>
		[Obsolete("MULTI-TARGET.")]
		private static void RemoveAutoPidsFromUserTasks(int projectHandle, PIDControlObject automaticPidControl)
		{
			foreach (ITaskObject taskObject in PIDControlTaskMgr.FindAllNotPidTasks(projectHandle))
			{
				// Collects every entry with the PID's name before editing, so the task's POU list
				// is not changed while it is being enumerated.
				List<IPouObject> removePous = new List<IPouObject>();

				foreach (IPouObject pou in taskObject.POUs)
				{
					// Comparison uses ordinal equality.
					if (pou.Name == automaticPidControl.MetaObject.Name)
					{
						removePous.Add(pou);
					}
				}
				if (removePous.Count > 0)
				{
					IMetaObject taskMetaEditable = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, (taskObject as IObject).MetaObject.ObjectGuid);

					ITaskObject taskObjEditable = taskMetaEditable.Object as ITaskObject;

					// Removes by the items taken from the read-only task object, unlike the index
					// lookup used in RemoveInvalidPous.
					foreach (IPouObject pou in removePous)
					{
						taskObjEditable.POUs.Remove(pou);
					}

					AP.Deps.ObjectMgr.SetObject(taskMetaEditable, true);
				}
			}
		}
	}
}
