/*
 * Registers parameter, grid and mapping bindings for the NJ6010 module on the NX5110NJ head, under
 * sub-id "106" and connector 36. The grid binding takes all its settings from
 * CommonNJ6010DpParametersGridBinding. The mapping uses IOMappingBind(1, 1) and carries
 * DontLoadBitSubelementMapping.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ
{
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "106")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6010_DpParameters")]
    public class NX5110NJNJ6010DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "106")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6010_DpParametersGrid")]
    public class NX5110NJNJ6010DpParametersGridBinding : CommonNJ6010DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "106")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5110NJ_NJ6010_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5110NJNJ6010MappingBinding : IOMappingAbstract
    {
    }
}
