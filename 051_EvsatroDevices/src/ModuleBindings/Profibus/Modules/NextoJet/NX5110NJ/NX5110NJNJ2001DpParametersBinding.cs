/*
 * Registers only two bindings for the NJ2001 module on the NX5110NJ head under sub-id "102" and
 * connector 36: common DP parameters and an I/O mapping with IOMappingBind(65537, 1).
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ
{
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "102")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ2001_DpParameters")]
    public class NX5110NJNJ2001DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "102")]
    [ConnectorBind(36)]
    [IOMappingBind(65537, 1)]
    [DeviceExportable("NX5110NJ_NJ2001_Mappings")]
    public class NX5110NJNJ2001MappingBinding : IOMappingAbstract
    {
    }
}
