using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.DiagramEditor.Bindings;

namespace Evsatro.Devices.ModuleBindings.CPUs.SOE
{
    /// <summary>
    /// Shares Nexto.NX3030 with SoeVariableWelderaForNX3030 and is matched by a literal
    /// identification string.
    /// </summary>
    [DeviceBind("00CE 3030", "")]
    [ConnectorBind("Nexto.NX3030")]
    public class SoeVariableVeltebexForNX3030 : SoeBinding
    {
    }
}
