/*
 * Exposes the device constraints held by the shared OemDeviceConstraints instance through the
 * IDeviceConstraintsProvider interface, registered under a type GUID.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using DeviceService;

namespace Evsatro.DiagramEditor.DevicesConstraints
{
    [TypeGuid("{63ae7ff3-91be-4f14-be63-938ff002adcb}")]
    public class OemDeviceConstraintsProvider : IDeviceConstraintsProvider
    {
        public IEnumerable<IDeviceConstraints> GetDevicesConstraints()
        {
            return OemDeviceConstraints.Singleton.DevicesConstraints;
        }
    }
}
