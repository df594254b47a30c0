/*
 * Declares a mapping binding and a DP parameters binding for one slot and connector, both empty
 * subclasses of their bases.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    /// <summary>
    /// Input-form IOMappingBind with 0x00000001 for both arguments; only this mapping class carries
    /// the marker.
    /// </summary>
    [DeviceBind("0BB0 5065", "31")]
    [ConnectorBind(36)]
    [IOMappingBind(0x00000001L, 0x00000001L)]
    [DeviceExportable("PO5065_PO9999Word8Input_Mappings")]
    [DontLoadBitSubelementMappingAttribute]
    public class PO5065PO9999Word8InputMappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind("0BB0 5065", "31")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO9999Word8Input_DpParameters")]
    public class PO5065PO9999Word8InputDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
