/*
 * Declares a binding with no members for "IDM_NX6010" under "NX5104DeviceId", on connector 82,
 * with IOMappingBind values 0x013000 and 0x01.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Profinet.Modules.Nexto.NX5104
{
    [DeviceBind(typeof (ProfinetHelper), "NX5104DeviceId", "IDM_NX6010")]
    [ConnectorBind(82)]
    [IOMappingBind(0x013000, 0x01)]
    public class NX5104NX6010MappingBinding : IOMappingAbstract
    {
    }
}
