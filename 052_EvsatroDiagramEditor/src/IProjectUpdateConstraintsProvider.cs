using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using System;

namespace Evsatro.DiagramEditor
{
    /// <summary>
    /// Consulted when a project is updated; the returned predicate decides, per device description,
    /// whether that device may be added under the controller.
    /// </summary>
    public interface IProjectUpdateConstraintsProvider
    {
        /// <summary>
        /// Provides a constraint to check if a device can be added to a given PLC identification
        /// </summary>
        Predicate<IDeviceDescription> GetDeviceConstraints(IDeviceIdentification plcIdentification);
    }
}
