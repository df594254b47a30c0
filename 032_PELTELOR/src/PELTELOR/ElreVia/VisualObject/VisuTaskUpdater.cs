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
	}
}
