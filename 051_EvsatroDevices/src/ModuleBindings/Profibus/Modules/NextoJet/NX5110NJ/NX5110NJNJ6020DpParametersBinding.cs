/*
 * Registers parameter, grid and mapping bindings for the NJ6020 module on the NX5110NJ head, under
 * sub-id "104" and connector 36. The grid binding takes all its settings from
 * CommonNJ6020DpParametersGridBinding. The mapping uses IOMappingBind(1, 1) and carries
 * DontLoadBitSubelementMapping.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ
{
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "104")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6020_DpParameters")]
    public class NX5110NJNJ6020DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "104")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6020_DpParametersGrid")]
    public class NX5110NJNJ6020DpParametersGridBinding : CommonNJ6020DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "104")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5110NJ_NJ6020_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5110NJNJ6020MappingBinding : IOMappingAbstract
    {
    }
}
