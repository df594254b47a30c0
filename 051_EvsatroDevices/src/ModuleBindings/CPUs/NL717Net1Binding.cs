/*
 * Attaches CommonNetBinding's addresses to NL717 devices on connector "Nexto.ETH" and adds a
 * boolean bound to parameter 20 for automatic IP.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.Verifiers;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.DataloggerPlcs.NL717), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    public class NL717Net1Binding : CommonNetBinding
    {
        [ParameterBind(20)]
        public bool ObtainIpAutomatic { get; set; }
    }
}
