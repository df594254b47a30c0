/*
 * Declares a binding with no members for "IDM_NJ2001" under "NX5104NJDeviceId", on connector 82,
 * with IOMappingBind values 0x01 and 0x014000, and mutes naming warnings around it.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;

// ReSharper disable InconsistentNaming
namespace Evsatro.Devices.ModuleBindings.Profinet.Modules.NextoJet.NX5104NJ
{
    [DeviceBind(typeof (ProfinetHelper), "NX5104NJDeviceId", "IDM_NJ2001")]
    [ConnectorBind(82)]
    [IOMappingBind(0x01, 0x014000)]
    public class NX5104NJNJ2001MappingBinding : IOMappingAbstract
    {
    }
}
// ReSharper restore InconsistentNaming
