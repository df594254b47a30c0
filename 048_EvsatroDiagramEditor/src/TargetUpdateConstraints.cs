/*
 * Answers whether a PLC may be replaced by another PLC, or may use a given profile. It looks up
 * the device object built for the current PLC's CPU id and asks it through the matching constraint
 * interface. When no device is found, or the device does not implement that interface, the answer
 * is no. The two-argument profile overload assumes cluster redundancy is off.
 */
namespace Evsatro.DiagramEditor
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using CodeBase;
    using Evsatro.Devices;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using global::ProjectUpdate;

    [TypeGuid("{F497C205-C3BD-4ACC-AB16-25F2C0D0B13D}")]
    internal class TargetUpdateConstraints : ITargetUpdateConstraints, IUpdateValidator
    {
        public bool IsAcceptedDevice(IDeviceIdentification currentPlc, IDeviceIdentification newPlc)
        {
            return TryGetDeviceConstraint(currentPlc, false, out IProjectUpdateConstraints constraint) &&
                constraint.CanUpdateToPlc(newPlc);
        }

        public bool IsAcceptedProfile(IDeviceIdentification currentPlc, string profileName, bool isClusterRedundancyEnabled)
        {
            return TryGetDeviceConstraint(currentPlc, isClusterRedundancyEnabled, out IProfileConstraints constraint) &&
                constraint.IsProfileAvailableForCpu(profileName);
        }

        private bool TryGetDeviceConstraint<TConstraint>(
            IDeviceIdentification currentPlc,
            bool isClusterRedundancyEnabled,
            out TConstraint constraint)
            where TConstraint : class
        {
            // Cleared first so the out value is null on every false return.
            constraint = null;
            // The CPU id depends on the redundancy flag, so the same target can map to different
            // devices.
            TConstraint newConstraint = DeviceBuilder
                .FindDeviceById(CoDeSysDeviceHelper.GetCpuIdByTargetId(currentPlc.Id, isClusterRedundancyEnabled)) as TConstraint;
            if (newConstraint is not null)
            {
                constraint = newConstraint;
                return true;
            }

            return false;
        }

        public bool IsAcceptedProfile(IDeviceIdentification currentPlc, string profileName)
        {
            return IsAcceptedProfile(currentPlc, profileName, false);
        }
    }
}
