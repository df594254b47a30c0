/*
 * Registers a mapping binding and a DP parameters binding for one slot and connector, each taking
 * all behaviour from its base class.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    /// <summary>
    /// Uses the output form of IOMappingBind, with 0x00010001 as its first argument.
    /// </summary>
    [DeviceBind("0BB0 5065", "24")]
    [ConnectorBind(36)]
    [IOMappingBind(0x00010001L, 0x00000001L)]
    [DeviceExportable("PO5065_PO9098WordOutput_Mappings")]
    [DontLoadBitSubelementMappingAttribute]
    public class PO5065PO9098WordOutputMappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind("0BB0 5065", "24")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO9098WordOutput_DpParameters")]
    public class PO5065PO9098WordOutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
