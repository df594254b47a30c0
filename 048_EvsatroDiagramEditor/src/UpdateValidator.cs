/*
 * Decides whether a project update may go from the current PLC to a new PLC or to a named profile.
 * It looks up the device registered for the current PLC's CPU and asks that device, if it
 * implements the matching constraint interface. A device that is missing or lacks the interface
 * makes either check return false.
 */
namespace Evsatro.DiagramEditor
{
	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.Device;
	using ProjectUpdate;
	using Evsatro.Devices;
	using Evsatro.Devices.ShapeControllers.DevicesBase;

	[TypeGuid("{F497C205-C3BD-4ACC-AB16-25F2C0D0B13D}")]
	internal class UpdateValidator : IUpdateValidator
	{
		public bool IsAcceptedDevice(IDeviceIdentification currentPlc, IDeviceIdentification newPlc)
		{
			return 
				TryGetDeviceConstraint(currentPlc, out IProjectUpdateConstraints deviceConstraint) &&
				deviceConstraint.CanUpdateToPlc(newPlc);
		}

		public bool IsAcceptedProfile(IDeviceIdentification currentPlc, string profileName)
		{
			return 
				TryGetDeviceConstraint(currentPlc, out IProfileConstraints deviceConstraint) &&
				deviceConstraint.IsProfileAvailableForCpu(profileName);
		}

		private bool TryGetDeviceConstraint<TConstraint>(IDeviceIdentification currentPlc, out TConstraint constraint) 
			where TConstraint : class
		{
			constraint = null;
			
			DeviceBase device = DeviceBuilder.FindDeviceById(CoDeSysDeviceHelper.GetCpuIdByTargetId(currentPlc.Id, false));
			// The pattern test is also false when the lookup returns null.
			if (device is TConstraint typedDevice)
			{
				constraint = typedDevice;
				return true;
			}

			return false;
		}
	}
}
