/*
 * Pairs a mapping binding and a DP parameters binding for one slot; unlike the byte and word
 * modules, this mapping has no DontLoadBitSubelementMapping marker.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    [DeviceBind("0BB0 5065", "25")]
    [ConnectorBind(36)]
    [IOMappingBind(0x00000001L, 0x00010001L)]
    [DeviceExportable("PO5065_PO9100_Mappings")]
    public class PO5065PO9100MappingBinding : IOMappingAbstract
    {
    }


    [DeviceBind("0BB0 5065", "25")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO9100_DpParameters")]
    public class PO5065PO9100DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
