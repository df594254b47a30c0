/*
 * Reuses the inherited common digital I/O binding for NX3003 devices on connector Nexto.IO.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(NX3003), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    public class NX3003IoDigitalInputsOutputsBinding : CommonIoDigitalInputsOutputsBinding
    {
    }
}
