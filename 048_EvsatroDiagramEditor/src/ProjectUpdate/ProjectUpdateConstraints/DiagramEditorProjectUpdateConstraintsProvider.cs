/*
 * Looks up the CPU device for a PLC identification. If that device implements
 * IProjectUpdateConstraints, returns a predicate that asks it whether a device description may be
 * updated to this PLC.
 */
using System;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

using Evsatro.Devices;
using Evsatro.Devices.ShapeControllers.DevicesBase;

namespace Evsatro.DiagramEditor.ProjectUpdate.ProjectUpdateConstraints
{
    [TypeGuid("{F497C205-C3BD-4ACC-AB16-25F2C0D0B13D}")]
    internal class DiagramEditorProjectUpdateConstraintsProvider : IProjectUpdateConstraintsProvider
    {
        public Predicate<IDeviceDescription> GetDeviceConstraints(IDeviceIdentification plcIdentification)
        {
            DeviceBase deviceBase =
                DeviceBuilder.FindDeviceById(CoDeSysDeviceHelper.GetCpuIdByTargetId(plcIdentification.Id, false));

            if (deviceBase == null)
                return null;

            // A device without the constraints interface yields null here, not an accept-all
            // predicate as in the profile provider.
            if (!(deviceBase is IProjectUpdateConstraints projectUpdateConstraints))
                return null;

            // Only the description's DeviceIdentification is checked.
            return (device) => projectUpdateConstraints.CanUpdateToPlc(device.DeviceIdentification);
        }
    }
}
