/*
 * Registers three bindings for the NJ1001 module on the NX5110NJ head, all keyed to the same
 * device id, sub-id "101" and connector 36. They are the common module DP parameters, a grid
 * binding on CommonNJ1001DpParametersGridBinding, and an I/O mapping with IOMappingBind(1, 1).
 */
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.NextoJet.NX5110NJ
{
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "101")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ1001_DpParameters")]
    public class NX5110NJNJ1001DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "101")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110NJ_NJ1001_DpParametersGrid")]
    public class NX5110NJNJ1001DpParametersGridBinding : CommonNJ1001DpParametersGridBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "101")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5110NJ_NJ1001_Mappings")]
    public class NX5110NJNJ1001MappingBinding : IOMappingAbstract
    {
    }
}
