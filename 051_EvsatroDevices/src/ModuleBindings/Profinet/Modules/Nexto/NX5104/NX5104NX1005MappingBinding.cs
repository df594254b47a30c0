/*
 * Declares an IOMappingAbstract binding with no members for "IDM_NX1005" under "NX5104DeviceId",
 * on connector 82, with IOMappingBind values 0x013000 and 0xc8001.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;

namespace Evsatro.Devices.ModuleBindings.Profinet.Modules.Nexto.NX5104
{
    [DeviceBind(typeof(ProfinetHelper), "NX5104DeviceId", "IDM_NX1005")]
    [ConnectorBind(82)]
    [IOMappingBind(0x013000, 0xc8001)]
    public class NX5104NX1005MappingBinding : IOMappingAbstract
    {
    }
}
