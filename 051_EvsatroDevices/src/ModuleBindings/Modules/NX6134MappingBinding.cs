/*
 * Carries the same attributes and values as NX6100MappingBinding but is keyed to NX6134. IsDigital
 * is always false, so the module is reported as non-digital to IIoSimulator users.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX6134), nameof(IModuleMetaData.DeviceIdentificationId))]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 4)]
    public class NX6134MappingBinding : IOMappingAbstract, IIoSimulator
    {
        public bool IsDigital => false;
    }
}
