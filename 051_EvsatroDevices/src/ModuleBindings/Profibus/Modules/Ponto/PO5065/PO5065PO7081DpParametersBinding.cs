/*
 * Declares this slot's DP parameters binding, reusing the common Profibus module parameters base
 * and adding nothing to it.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    [DeviceBind("0BB0 5065", "20")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO7081_DpParameters")]
    public class PO5065PO7081DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
