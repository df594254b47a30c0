/*
 * Registers parameter, grid and mapping bindings for the NJ6000 module on the NX5110NJ head, under
 * sub-id "103" and connector 36. The grid binding takes all its settings from
 * CommonNJ6000DpParametersGridBinding. The mapping uses IOMappingBind(1, 1) and carries
 * DontLoadBitSubelementMapping.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ
{
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "103")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6000_DpParameters")]
    public class NX5110NJNJ6000DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "103")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6000_DpParametersGrid")]
    public class NX5110NJNJ6000DpParametersGridBinding : CommonNJ6000DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "103")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5110NJ_NJ6000_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5110NJNJ6000MappingBinding : IOMappingAbstract
    {
    }
}
