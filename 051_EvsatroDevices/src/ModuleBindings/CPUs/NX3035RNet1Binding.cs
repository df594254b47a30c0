/*
 * Attaches CommonNetBinding's addresses to NX3035R modules on connector "Nexto.ETH" and adds a
 * boolean bound to parameter 20 for automatic IP.
 */
using _3S.ElreVia.DeviceObject;
using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.Verifiers;
using Evsatro.Resources;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(ShapeControllers.Modules.NX3035R), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.ETH")]
    public class NX3035RNet1Binding : CommonNetBinding
    {
        [ParameterBind(20)]
        public bool ObtainIpAutomatic { get; set; }
    }
}
