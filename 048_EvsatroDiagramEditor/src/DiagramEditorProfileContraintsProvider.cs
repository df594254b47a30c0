/*
 * Builds a predicate that says which profile names are allowed for the CPU behind a PLC
 * identification, after looking up that CPU's device.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;

using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{29A9BFC0-C4D0-4BDD-B9C4-1295C7C56C7A}")]
    public class DiagramEditorProfileContraintsProvider : IProfileConstraintsProvider
    {
        public System.Predicate<string> GetProfileConstraints(IDeviceIdentification plcIdentification)
        {
            // The null-conditional passes a null id when no CPU identification is found for the
            // PLC.
            DeviceBase deviceBase = DeviceBuilder.FindDeviceById(CoDeSysDeviceHelper.GetCpuIdentificationByPlc(plcIdentification)?.Id);

            // A device that does not implement IProfileConstraints accepts every profile.
            System.Predicate<string> profileConstraints =
                deviceBase is IProfileConstraints profileConstraints1
                    ? new System.Predicate<string>(profileConstraints1.IsProfileAvailableForCpu)
                    : _ => true;

            // Null, not a predicate, means no matching device was found.
            return (deviceBase == null) ? null : profileConstraints;
        }
    }
}
