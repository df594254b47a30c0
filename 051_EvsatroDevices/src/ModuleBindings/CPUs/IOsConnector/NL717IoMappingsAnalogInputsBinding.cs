using BindingAttribute = DeviceBinding.DeviceBindAttribute;
using ListBinding = DeviceBinding.ParametersListHeaderAttribute;

using CodeBase.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector
{
    /// <summary>
    /// IO Analog Input Binding
    /// </summary>
    [BindingAttribute(typeof(Evsatro.Devices.ShapeControllers.DataloggerPlcs.NL717), "DeviceIdentificationId", "")]
    [DeviceBinding.ConnectorBindAttribute("Nexto.IO")]
    [ListBinding(0x80000000L | (8 << 8))]
    [Point(0x80000000L | (8 << 8) | 2)]
    public class NL717IoMappingsAnalogInputsBinding : CommonIoMappingsAnalogInputsBinding
    {
    }
}
