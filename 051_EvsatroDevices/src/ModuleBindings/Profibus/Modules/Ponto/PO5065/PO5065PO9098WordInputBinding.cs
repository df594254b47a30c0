/*
 * Declares a mapping binding and a DP parameters binding sharing one DeviceBind slot and
 * connector; both classes are empty subclasses.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    /// <summary>
    /// Same IOMappingBind arguments as the byte input mapping; only the slot and export name
    /// differ.
    /// </summary>
    [DeviceBind("0BB0 5065", "23")]
    [ConnectorBind(36)]
    [IOMappingBind(0x00000001L, 0x00000001L)]
    [DeviceExportable("PO5065_PO9098WordInput_Mappings")]
    [DontLoadBitSubelementMappingAttribute]
    public class PO5065PO9098WordInputMappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind("0BB0 5065", "23")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO9098WordInput_DpParameters")]
    public class PO5065PO9098WordInputDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
