/*
 * Declares the NX6100 I/O mapping through IOMappingBind, inherits its behavior from
 * IOMappingAbstract, and reports the module as non-digital.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6100), nameof(IModuleMetaData.DeviceIdentificationId))]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 4)]
    public class NX6100MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital => false;
    }
}
