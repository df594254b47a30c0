/*
 * Attaches CommonNetBinding to XP300 on "Nexto.ETH" and adds a boolean bound to parameter 20 for
 * automatic IP.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Verifiers;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.CompactPlcs.XP300), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    public class XP300Net1Binding : CommonNetBinding
    {
        [ParameterBind(20)]
        public bool ObtainIpAutomatic { get; set; }
    }
}
