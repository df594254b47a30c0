using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The task the visualisations of an application run in (written from its callers: the manager's online
	/// change code). On a single-tasking device (its description says so) they run in the application's one
	/// task, elsewhere in a task of their own.
	/// </summary>
	internal class VisuTaskUpdater
	{
		private int _nProjectHandle;
		private Guid _gdApplication;

		/// <summary>The updater of the application's visualisation task.</summary>
		public static VisuTaskUpdater FromApplication(int nProjectHandle, Guid gdApplication)
		{
			return new VisuTaskUpdater { _nProjectHandle = nProjectHandle, _gdApplication = gdApplication };
		}

		/// <summary>Whether the description of the device the application runs on says it is single-tasking.</summary>
		public bool IsSingleTaskingSystem()
		{
			IMetaObjectStub mosDevice = Utilities.GetParentDeviceObjectStub(_nProjectHandle, _gdApplication);
			if (mosDevice == null || APEnvironment.TargetSettingsMgr == null)
				return false;
			DeviceObject.IDeviceObject device = APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, mosDevice.ObjectGuid).Object as DeviceObject.IDeviceObject;
			if (device == null)
				return false;
			Core.TargetSettings.ITargetSettings settings = APEnvironment.TargetSettingsMgr.Settings.GetTargetSettingsById(device.DeviceIdentification);
			bool bSingleTasking;
			return settings != null && bool.TryParse(LocalTargetSettings.SingleTasking.GetStringValue(settings), out bSingleTasking) && bSingleTasking;
		}

		/// <summary>The name of the (first) task of the application's task configuration, or null where it has none.</summary>
		public string SingleTaskingGetTaskName()
		{
			foreach (Guid gdChild in APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, _gdApplication).SubObjectGuids)
			{
				IMetaObjectStub mosChild = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, gdChild);
				if (typeof(TaskConfig.ITaskConfigObject).IsAssignableFrom(mosChild.ObjectType))
				{
					foreach (Guid gdTask in mosChild.SubObjectGuids)
						return APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, gdTask).Name;
				}
			}
			return null;
		}
	
		/// <summary>The name of the task the visualisations run in (where they have one of their own).</summary>
		internal const string VisuTaskName = "VISU_TASK";

		private VisuTaskUpdater()
		{
		}

		/// <summary>The updater of the application the object (a visualisation, a client) stands in.</summary>
		public VisuTaskUpdater(int nProjectHandle, Guid gdObject)
			: this(nProjectHandle, gdObject, false)
		{
		}

		/// <summary>The updater of the application: the object itself where bIsApplication, else the one it stands in.</summary>
		public VisuTaskUpdater(int nProjectHandle, Guid gdObject, bool bIsApplication)
		{
			_nProjectHandle = nProjectHandle;
			_gdApplication = bIsApplication ? gdObject : Utilities.GetApplicationGuid(nProjectHandle, gdObject);
		}

		/// <summary>Adds a visualisation manager below the application where it has none.</summary>
		public void AddVisualManagerIfNeeded()
		{
			AddVisualManagerIfNeeded(string.Empty);
		}

		/// <summary>Adds a visualisation manager below the application where it has none (for the visualisation of
		/// the name, where the caller names one).</summary>
		public void AddVisualManagerIfNeeded(string stVisualization)
		{
			VisualManagerObject visMgr;
			if (_gdApplication == Guid.Empty || Utilities.IsApplicationWithVisuManager(_nProjectHandle, _gdApplication, out visMgr))
				return;
			APEnvironment.ObjectMgr.AddObject(_nProjectHandle, _gdApplication, Guid.NewGuid(), new VisualManagerObject(), "Visualization Manager");
		}

		/// <summary>Adds the visualisation task to the application's task configuration where the application has a
		/// visualisation manager and the configuration no such task.</summary>
		public void AddVisuTaskIfNeeded()
		{
			VisualManagerObject visMgr;
			if (_gdApplication == Guid.Empty || !Utilities.IsApplicationWithVisuManager(_nProjectHandle, _gdApplication, out visMgr))
				return;
			IMetaObjectStub mosTaskConfig = TaskConfiguration();
			if (mosTaskConfig == null || VisuTask(mosTaskConfig) != null)
				return;
			APEnvironment.ObjectMgr.AddObject(_nProjectHandle, mosTaskConfig.ObjectGuid, Guid.NewGuid(), new TaskConfig.TaskObject(), VisuTaskName);
		}

		/// <summary>Removes the visualisation task from the application's task configuration (bForce: whatever the
		/// visualisations' mode is).</summary>
		public void RemoveVisuTask(bool bForce)
		{
			IMetaObjectStub mosTaskConfig = TaskConfiguration();
			IMetaObjectStub mosTask = mosTaskConfig != null ? VisuTask(mosTaskConfig) : null;
			if (mosTask != null)
				APEnvironment.ObjectMgr.RemoveObject(_nProjectHandle, mosTask.ObjectGuid);
		}

		private IMetaObjectStub TaskConfiguration()
		{
			if (_gdApplication == Guid.Empty)
				return null;
			foreach (Guid gdChild in APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, _gdApplication).SubObjectGuids)
			{
				IMetaObjectStub mosChild = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, gdChild);
				if (typeof(TaskConfig.ITaskConfigObject).IsAssignableFrom(mosChild.ObjectType))
					return mosChild;
			}
			return null;
		}

		private IMetaObjectStub VisuTask(IMetaObjectStub mosTaskConfig)
		{
			foreach (Guid gdTask in mosTaskConfig.SubObjectGuids)
			{
				IMetaObjectStub mosTask = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, gdTask);
				if (typeof(TaskConfig.ITaskObject).IsAssignableFrom(mosTask.ObjectType) && string.Equals(mosTask.Name, VisuTaskName, StringComparison.OrdinalIgnoreCase))
					return mosTask;
			}
			return null;
		}
	}
}
