/*
 * Binds the NX3004's Ethernet connector settings: it inherits the common network parameters and
 * adds one boolean bound to the NetObtainIpAutomatic parameter.
 */
using System;
using _3S.ElreVia.Core.Objects;
using DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    [DeviceBind(typeof(NX3004), ParameterBinding.DEVICEIDENTIFICATIONID)]
    [ConnectorBind(ConnectorRepository.ETH)]
    public class NX3004Net1Binding : CommonNetBinding
    {
        [ParameterBind((UInt32)ParameterIdentification.NetObtainIpAutomatic)]
        public Boolean ObtainIpAutomatic { get; set; }
    }
}
