/*
 * Declares a binding with no members for "IDM_NX2001" under "NX5104DeviceId", on connector 82,
 * with IOMappingBind values 0x014000 and 0x01.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.Profinet.Modules.Nexto.NX5104
{
    [DeviceBind(typeof (ProfinetHelper), "NX5104DeviceId", "IDM_NX2001")]
    [ConnectorBind(82)]
    [IOMappingBind(0x014000, 0x01)]
    public class NX5104NX2001MappingBinding : IOMappingAbstract
    {
    }
}
