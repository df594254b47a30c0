using PELTELOR.ElreVia.Core.Device;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.DeviceObject;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The device a visualisation's code is generated for. Written from its caller (the code
	/// generation's static shapes, which take the byte order of that device).
	/// </summary>
	internal static partial class Utilities
	{
		/// <summary>
		/// The identification of the device above the object in the project tree, also where the device
		/// runs in simulation; null where no device is above it.
		/// </summary>
		public static IDeviceIdentification GetParentDeviceIdentificationIncludingSimulation(int nProjectHandle, System.Guid objectGuid)
		{
			IMetaObjectStub mosDevice = APEnvironment.ObjectManagerUtilities.FindOwningObject(nProjectHandle, objectGuid, typeof(IDeviceObject));
			if (mosDevice == null)
				return null;
			IMetaObject moDevice = APEnvironment.ObjectMgr.GetObjectToRead(mosDevice.ProjectHandle, mosDevice.ObjectGuid);
			IDeviceObject device = moDevice != null ? moDevice.Object as IDeviceObject : null;
			return device != null ? device.DeviceIdentification : null;
		}
	}
}
