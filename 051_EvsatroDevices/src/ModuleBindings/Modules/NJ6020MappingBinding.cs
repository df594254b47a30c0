/*
 * Binds NJ6020 to an I/O mapping through attributes, sharing its first mapping argument with
 * NJ6000.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NJ6020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(33554434, 8)]
    public class NJ6020MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital => false;
    }
}
