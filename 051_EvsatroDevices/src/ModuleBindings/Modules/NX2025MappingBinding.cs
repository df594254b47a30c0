/*
 * Binds NX2025 to an I/O mapping through attributes, with 1 as the second mapping argument.
 */
namespace Evsatro.Devices.ModuleBindings.Modules
{
    using DeviceBinding;
    using CodeBase.DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Enums;
    using Evsatro.Devices.ShapeControllers.Modules;

    [DeviceBind(typeof(NX2025), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 1)]
    public class NX2025MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// The only mapping binding here that reports itself as digital.
        /// </summary>
        public bool IsDigital => true;
    }
}
