using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.DiagramEditor.Bindings;

namespace Evsatro.Devices.ModuleBindings.CPUs.SOE
{
    /// <summary>
    /// Shares Nexto.NX3020 with SoeVariableWelderaForNX3020 and is matched by a literal
    /// identification string.
    /// </summary>
    [DeviceBind("00CE 3020", "")]
    [ConnectorBind("Nexto.NX3020")]
    public class SoeVariableVeltebexForNX3020 : SoeBinding
    {
    }
}
