/*
 * Declares an IOMappingAbstract binding with no members for "IDM_NJ6020" under "NX5104NJDeviceId",
 * on connector 82, with IOMappingBind values 0x013000 and 0x01, and mutes naming warnings around
 * it.
 */
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;

// ReSharper disable InconsistentNaming
namespace Evsatro.Devices.ModuleBindings.Profinet.Modules.NextoJet.NX5104NJ
{
    [DeviceBind(typeof(ProfinetHelper), "NX5104NJDeviceId", "IDM_NJ6020")]
    [ConnectorBind(82)]
    [IOMappingBind(0x013000, 0x01)]
    public class NX5104NJNJ6020MappingBinding : IOMappingAbstract
    {
    }
}
// ReSharper restore InconsistentNaming
