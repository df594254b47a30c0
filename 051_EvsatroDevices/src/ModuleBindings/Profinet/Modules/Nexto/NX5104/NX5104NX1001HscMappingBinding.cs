/*
 * Declares an IOMappingAbstract binding with no members for "IDM_NX1001_HSC" under
 * "NX5104DeviceId", on connector 82, with IOMappingBind values 0x013000 and 0x014000.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;

namespace Evsatro.Devices.ModuleBindings.Profinet.Modules.Nexto.NX5104
{
    [DeviceBind(typeof(ProfinetHelper), "NX5104DeviceId", "IDM_NX1001_HSC")]
    [ConnectorBind(82)]
    [IOMappingBind(0x013000, 0x014000)]
    public class NX5104NX1001HscMappingBinding : IOMappingAbstract
    {
    }
}
