using CodeBase.DeviceBinding;
using CodeBase.Verifiers;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.CompactPlcs;

namespace Evsatro.Devices.ModuleBindings.CPUs
{
    /// <summary>
    /// The binding class.
    /// </summary>
    [DeviceBind(typeof(XP315), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.IO")]
    [ParametersListHeader(0x80000700)]
    [Point(0x80000702)]
    [DeviceExportable("XP315_IoConnectorMappingsDigitalInputs", true)]
    public class XP315IoMappingsDigitalInputsBinding : CommonIoMappingsDigitalInputsBinding
    {
    }
}
