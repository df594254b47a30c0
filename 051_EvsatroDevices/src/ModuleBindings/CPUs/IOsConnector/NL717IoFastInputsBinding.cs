using IBinding = CodeBase.DeviceBinding.IDeviceBinding;
using BindingAttribute = CodeBase.DeviceBinding.DeviceBindAttribute;

using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.CPUs.IOsConnector
{
    /// <summary>
    /// IO Fast Input Binding for NL717
    /// </summary>
    [CodeBase.DeviceBinding.ConnectorBindAttribute("Nexto.IO")]
    [CodeBase.DeviceBinding.DeviceBindAttribute(typeof(Evsatro.Devices.ShapeControllers.DataloggerPlcs.NL717), "DeviceIdentificationId", "")]
    public class NL717IoFastInputsBinding : NextoXpIoFastInputsBinding
    {
    }
}
