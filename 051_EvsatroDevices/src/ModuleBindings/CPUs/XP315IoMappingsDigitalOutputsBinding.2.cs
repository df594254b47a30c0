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
    [ParametersListHeader(0x80000780)]
    [Point(0x80000782)]
    [DeviceExportable("XP315_IoConnectorMappingsDigitalOutputs", true)]
    public class XP315IoMappingsDigitalOutputsBinding : CommonIoMappingsDigitalOutputsBinding
    {
    }
}
