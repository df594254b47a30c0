/*
 * Binds the NX4010 type to an I/O mapping through attributes alone; all behaviour comes from
 * IOMappingAbstract.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX4010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x01000002U, 0x01000000)]
    public class NX4010MappingBinding : IOMappingAbstract
    {
    }
}
