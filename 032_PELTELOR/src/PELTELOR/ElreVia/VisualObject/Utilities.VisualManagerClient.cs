using System;
using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;
using PELTELOR.ElreVia.VisualElemRepository.Profiles;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The visualisation manager's look-ups of its device, its clients and the active profile. Written from its
	/// callers (the manager's generated code and target properties).
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// The identification of the device the object stands below (of the real device where it is simulated), or null.
		/// </summary>
		public static IDeviceIdentification GetParentDeviceIdentification(int nProjectHandle, Guid objectGuid)
		{
			IMetaObjectStub mosDevice = APEnvironment.ObjectManagerUtilities.FindOwningObject(nProjectHandle, objectGuid, typeof(IDeviceObject));
			if (mosDevice == null)
				return null;
			IMetaObject moDevice = APEnvironment.ObjectMgr.GetObjectToRead(mosDevice.ProjectHandle, mosDevice.ObjectGuid);
			IDeviceObject device = moDevice != null ? moDevice.Object as IDeviceObject : null;
			if (device == null)
				return null;
			IDeviceObject5 device5 = device as IDeviceObject5;
			return device5 != null ? device5.DeviceIdentificationNoSimulation : device.DeviceIdentification;
		}

		/// <summary>Whether an HMI visualisation stands below the visualisation manager.</summary>
		public static bool HMIVisuObjectExists(VisualManagerObject vmo)
		{
			IMetaObject mo = vmo.MetaObject;
			foreach (Guid gdChild in mo.SubObjectGuids)
			{
				IMetaObjectStub mosChild = APEnvironment.ObjectMgr.GetMetaObjectStub(mo.ProjectHandle, gdChild);
				if (typeof(IHMIVisualizationObject).IsAssignableFrom(mosChild.ObjectType))
					return true;
			}
			return false;
		}

		/// <summary>Whether a visualisation manager stands below the application; it is handed out (else null).</summary>
		public static bool IsApplicationWithVisuManager(int nProjectHandle, Guid gdApplication, out VisualManagerObject vmo)
		{
			vmo = null;
			if (!APEnvironment.ObjectMgr.ExistsObject(nProjectHandle, gdApplication))
				return false;
			IMetaObjectStub mosManager = FindFirstChildObjectStub<VisualManagerObject>(nProjectHandle, gdApplication);
			if (mosManager == null)
				return false;
			vmo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, mosManager.ObjectGuid).Object as VisualManagerObject;
			return vmo != null;
		}

		/// <summary>The visualisation profile that is active, or null.</summary>
		public static IVisualizationProfile GetActiveVisualizationProfile()
		{
			return APEnvironment.VisualizationProfileMgr.ActiveProfile;
		}
	}
}
