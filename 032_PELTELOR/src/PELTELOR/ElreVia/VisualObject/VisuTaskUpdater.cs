using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TaskConfig;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The task the visualisations of an application run in, and the manager they need (written from its
	/// callers: the manager's online change code and the project's event watcher). On a single-tasking device
	/// (its description says so) the visualisation program is called by the application's one task, elsewhere by
	/// a task of its own, VISU_TASK, in the application's task configuration.
	/// </summary>
	internal class VisuTaskUpdater
	{
		/// <summary>The name of the task the visualisations run in (where they have one of their own).</summary>
		internal const string VisuTaskName = "VISU_TASK";

		private readonly int _nProjectHandle;
		private readonly Guid _gdApplication;

		/// <summary>The updater of the application the object stands below.</summary>
		public VisuTaskUpdater(int nProjectHandle, Guid gdObject)
			: this(nProjectHandle, gdObject, false)
		{
		}

		/// <summary>The updater of the application the object stands below, or of the object itself where it is the application.</summary>
		public VisuTaskUpdater(int nProjectHandle, Guid gdObject, bool bIsApplication)
		{
			_nProjectHandle = nProjectHandle;
			_gdApplication = bIsApplication ? gdObject : Utilities.GetApplicationGuid(nProjectHandle, gdObject);
		}

		/// <summary>The updater of the application's visualisation task.</summary>
		public static VisuTaskUpdater FromApplication(int nProjectHandle, Guid gdApplication)
		{
			return new VisuTaskUpdater(nProjectHandle, gdApplication, true);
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
			IMetaObjectStub mosTask = FirstTask();
			return mosTask != null ? mosTask.Name : null;
		}

		/// <summary>Adds a visualisation manager (named as its factory names it) to the application where it has none, then the visualisation task.</summary>
		public VisuTaskUpdateInformation AddVisualManagerIfNeeded()
		{
			return AddVisualManagerIfNeeded(null);
		}

		/// <summary>As AddVisualManagerIfNeeded(), a new manager starting with the given visualisation (where one is given).</summary>
		public VisuTaskUpdateInformation AddVisualManagerIfNeeded(string stStartVisu)
		{
			if (_gdApplication == Guid.Empty)
				return VisuTaskUpdateInformation.NothingDone;
			if (VisualManager() == null)
			{
				VisualManagerObjectFactory factory = new VisualManagerObjectFactory();
				VisualManagerObject vmo = (VisualManagerObject)factory.CreateObject(null, _nProjectHandle);
				if (!string.IsNullOrEmpty(stStartVisu))
					vmo._ViewSettings.StartVisu = stStartVisu;
				APEnvironment.ObjectMgr.AddObject(_nProjectHandle, _gdApplication, Guid.NewGuid(), vmo, factory.GetObjectName(null));
			}
			return AddVisuTaskIfNeeded();
		}

		/// <summary>
		/// Where the application has a visualisation manager and a task configuration: on a single-tasking device
		/// its one task is made to call the visualisation program, elsewhere VISU_TASK is added calling it.
		/// </summary>
		public VisuTaskUpdateInformation AddVisuTaskIfNeeded()
		{
			IMetaObjectStub mosManager = VisualManager();
			IMetaObjectStub mosTaskConfig = TaskConfiguration();
			if (mosManager == null || mosTaskConfig == null)
				return VisuTaskUpdateInformation.NothingDone;
			string stVisuPrg = LibraryIdentifiersFactory.CreateLibraryIdentifiers(APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, mosManager.ObjectGuid)).Visu_Prg;
			if (IsSingleTaskingSystem())
			{
				IMetaObjectStub mosTask = FirstTask();
				if (mosTask == null)
					return VisuTaskUpdateInformation.NothingDone;
				ITaskObject task = APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, mosTask.ObjectGuid).Object as ITaskObject;
				if (task == null || task.POUs.Contains(stVisuPrg))
					return VisuTaskUpdateInformation.ExistedAlready;
				IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(_nProjectHandle, mosTask.ObjectGuid);
				try
				{
					((ITaskObject)mo.Object).POUs.Add(stVisuPrg);
				}
				finally
				{
					APEnvironment.ObjectMgr.SetObject(mo, true, null);
				}
				return VisuTaskUpdateInformation.PouCallAdded;
			}
			if (VisuTask(mosTaskConfig) != null)
				return VisuTaskUpdateInformation.ExistedAlready;
			TaskObject visuTask = new TaskObject();
			visuTask.POUs.Add(stVisuPrg);
			APEnvironment.ObjectMgr.AddObject(_nProjectHandle, mosTaskConfig.ObjectGuid, Guid.NewGuid(), visuTask, VisuTaskName);
			return VisuTaskUpdateInformation.NewTaskAdded;
		}

		/// <summary>
		/// Takes VISU_TASK out of the application's task configuration, or on a single-tasking device the call of the
		/// visualisation program out of its one task: where the application has no visualisation manager any more,
		/// or always where bForce (the task is then added again as the device needs it).
		/// </summary>
		public VisuTaskUpdateInformation RemoveVisuTask(bool bForce)
		{
			IMetaObjectStub mosManager = VisualManager();
			IMetaObjectStub mosTaskConfig = TaskConfiguration();
			if (mosTaskConfig == null || (mosManager != null && !bForce))
				return VisuTaskUpdateInformation.NothingDone;
			IMetaObjectStub mosVisuTask = VisuTask(mosTaskConfig);
			if (mosVisuTask != null)
			{
				APEnvironment.ObjectMgr.RemoveObject(_nProjectHandle, mosVisuTask.ObjectGuid);
				return VisuTaskUpdateInformation.TaskRemoved;
			}
			IMetaObjectStub mosTask = FirstTask();
			if (mosManager == null || mosTask == null)
				return VisuTaskUpdateInformation.NothingDone;
			string stVisuPrg = LibraryIdentifiersFactory.CreateLibraryIdentifiers(APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, mosManager.ObjectGuid)).Visu_Prg;
			ITaskObject task = APEnvironment.ObjectMgr.GetObjectToRead(_nProjectHandle, mosTask.ObjectGuid).Object as ITaskObject;
			if (task == null || !task.POUs.Contains(stVisuPrg))
				return VisuTaskUpdateInformation.NothingDone;
			IMetaObject mo = APEnvironment.ObjectMgr.GetObjectToModify(_nProjectHandle, mosTask.ObjectGuid);
			try
			{
				((ITaskObject)mo.Object).POUs.Remove(stVisuPrg);
			}
			finally
			{
				APEnvironment.ObjectMgr.SetObject(mo, true, null);
			}
			return VisuTaskUpdateInformation.PouCallRemoved;
		}

		private IMetaObjectStub VisualManager()
		{
			return _gdApplication == Guid.Empty ? null : Utilities.FindFirstChildObjectStub<IVisualManagerObject>(_nProjectHandle, _gdApplication);
		}

		private IMetaObjectStub TaskConfiguration()
		{
			return _gdApplication == Guid.Empty ? null : Utilities.FindFirstChildObjectStub<ITaskConfigObject>(_nProjectHandle, _gdApplication);
		}

		private IMetaObjectStub FirstTask()
		{
			IMetaObjectStub mosTaskConfig = TaskConfiguration();
			if (mosTaskConfig != null)
				foreach (Guid gdTask in mosTaskConfig.SubObjectGuids)
					return APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, gdTask);
			return null;
		}

		private IMetaObjectStub VisuTask(IMetaObjectStub mosTaskConfig)
		{
			foreach (Guid gdTask in mosTaskConfig.SubObjectGuids)
			{
				IMetaObjectStub mosTask = APEnvironment.ObjectMgr.GetMetaObjectStub(_nProjectHandle, gdTask);
				if (string.Equals(mosTask.Name, VisuTaskName, StringComparison.OrdinalIgnoreCase))
					return mosTask;
			}
			return null;
		}
	}
}
