/*
 * Binds XP340 devices on Nexto.ETH to CommonNetBinding and adds one boolean bound to parameter id
 * 20.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.CompactPlcs.XP340), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    public class XP340Net1Binding : CommonNetBinding
    {
        [ParameterBind(20)]
        public bool ObtainIpAutomatic { get; set; }
    }
}
