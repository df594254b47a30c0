/*
 * Binds NJ6100 to an I/O mapping through attributes; its first mapping argument, 16777218, matches
 * NX2025 rather than the NJ6000 and NJ6020 bindings.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NJ6100), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 4)]
    public class NJ6100MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital => false;
    }
}
