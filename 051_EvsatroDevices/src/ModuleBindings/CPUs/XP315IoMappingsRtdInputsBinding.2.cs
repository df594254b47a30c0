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
    [ParametersListHeader(0x80000900)]
    [Point(0x80000902)]
    [DeviceExportable("XP315_IoConnectorMappingsRtdInputs", true)]
    public class XP315IoMappingsRtdInputsBinding : CommonIoMappingsRtdInputsBinding
    {
    }
}
