/*
 * Binds XP350 devices on connector Nexto.ETH to CommonNetBinding and adds one boolean bound to
 * parameter id 20.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.CompactPlcs.XP350), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    public class XP350Net1Binding : CommonNetBinding
    {
        [ParameterBind(20)]
        public bool ObtainIpAutomatic { get; set; }
    }
}
