/*
 * Pairs a mapping binding and a DP parameters binding under identical DeviceBind and ConnectorBind
 * arguments; neither adds members to its base class.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    /// <summary>
    /// Carries DontLoadBitSubelementMapping, which the parameters binding below does not.
    /// </summary>
    [DeviceBind("0BB0 5065", "21")]
    [ConnectorBind(36)]
    [IOMappingBind(0x00000001L, 0x00000001L)]
    [DeviceExportable("PO5065_PO9098ByteInput_Mappings")]
    [DontLoadBitSubelementMappingAttribute]
    public class PO5065PO9098ByteInputMappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind("0BB0 5065", "21")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO9098ByteInput_DpParameters")]
    public class PO5065PO9098ByteInputDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
