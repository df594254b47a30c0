/*
 * Attribute-only I/O mapping binding for NX5001, with the same IOMappingBind arguments as NX5000;
 * behaviour comes from IOMappingAbstract.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX5001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x01000002U, 0x01000001)]
    public class NX5001MappingBinding : IOMappingAbstract
    {
    }
}
