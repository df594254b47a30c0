using BindingAttribute = CodeBase.DeviceBinding.DeviceBindAttribute;
using ListBinding = CodeBase.DeviceBinding.ParametersListHeaderAttribute;

using CodeBase.Verifiers;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector
{
    /// <summary>
    /// IO Analog Input Binding
    /// </summary>
    [BindingAttribute(typeof(Evsatro.Devices.ShapeControllers.DataloggerPlcs.NL717), "DeviceIdentificationId", "")]
    [CodeBase.DeviceBinding.ConnectorBindAttribute("Nexto.IO")]
    [ListBinding(0x80000000L | (8 << 8))]
    [CodeBase.DeviceBinding.Point(0x80000000L | (8 << 8) | 2)]
    public class NL717IoMappingsAnalogInputsBinding : CommonIoMappingsAnalogInputsBinding
    {
    }
}
