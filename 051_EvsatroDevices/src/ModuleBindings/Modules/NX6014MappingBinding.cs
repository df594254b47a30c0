/*
 * Attribute-bound I/O mapping for NX6014 that also implements IIoSimulator, reporting its channels
 * as not digital.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6014), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x02000002, 8)]
    public class NX6014MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital => false;
    }
}
