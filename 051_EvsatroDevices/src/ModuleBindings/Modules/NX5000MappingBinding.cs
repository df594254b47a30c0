/*
 * Binds NX5000 to an I/O mapping purely by attributes; its IOMappingBind arguments match those of
 * the NX5001 binding.
 */
using DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX5000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x01000002U, 0x01000001)]
    public class NX5000MappingBinding : IOMappingAbstract
    {
    }
}
