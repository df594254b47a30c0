/*
 * Registers parameter, grid and mapping bindings for the NJ6100 module on the NX5110NJ head, under
 * sub-id "105" and connector 36. The grid binding reuses the five-byte user parameter layout of
 * CommonNJ6100DpParametersGridBinding. The mapping uses IOMappingBind(65537, 1) and carries
 * DontLoadBitSubelementMapping.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ
{
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "105")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6100_DpParameters")]
    public class NX5110NJNJ6100DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "105")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ6100_DpParametersGrid")]
    public class NX5110NJNJ6100DpParametersGridBinding : CommonNJ6100DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "105")]
    [ConnectorBind(36)]
    [IOMappingBind(65537, 1)]
    [DeviceExportable("NX5110NJ_NJ6100_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5110NJNJ6100MappingBinding : IOMappingAbstract
    {
    }
}
