/*
 * Pairs a mapping binding and a DP parameters binding for one slot and connector; both are empty
 * subclasses of their bases.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    /// <summary>
    /// Output-form IOMappingBind, with first argument 0x00010001; the marker applies to this
    /// mapping class only.
    /// </summary>
    [DeviceBind("0BB0 5065", "27")]
    [ConnectorBind(36)]
    [IOMappingBind(0x00010001L, 0x00000001L)]
    [DeviceExportable("PO5065_PO9999Byte2Output_Mappings")]
    [DontLoadBitSubelementMappingAttribute]
    public class PO5065PO9999Byte2OutputMappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind("0BB0 5065", "27")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO9999Byte2Output_DpParameters")]
    public class PO5065PO9999Byte2OutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
