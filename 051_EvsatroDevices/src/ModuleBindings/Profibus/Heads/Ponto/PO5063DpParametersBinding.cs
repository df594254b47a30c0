/*
 * Binds the "059A 5063" head on the Common.DP connector to the shared Profibus head DP parameters,
 * adding nothing.
 */
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Ponto
{
    using DeviceBinding;

    using Evsatro.Devices.ModuleBindings.Objects;

    [DeviceBind("059A 5063", "")]
    [ConnectorBind("Common.DP")]
    public class PO5063DpParametersBinding : CommonProfibusHeadsDpParametersBinding
    {
    }
}
