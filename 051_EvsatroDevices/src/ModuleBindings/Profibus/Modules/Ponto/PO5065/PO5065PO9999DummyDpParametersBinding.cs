/*
 * Declares only a DP parameters binding for this slot, with no mapping binding, and adds nothing
 * to the common base.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5065
{
    [DeviceBind("0BB0 5065", "26")]
    [ConnectorBind(36)]
    [DeviceExportable("PO5065_PO9999Dummy_DpParameters")]
    public class PO5065PO9999DummyDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
    }
}
