/*
 * Binds NJ6000 to an I/O mapping through attributes; the class adds only the IIoSimulator flag to
 * IOMappingAbstract.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NJ6000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(33554434, 16)]
    public class NJ6000MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// NX2025 is the only mapping binding here that returns true.
        /// </summary>
        public bool IsDigital => false;
    }
}
