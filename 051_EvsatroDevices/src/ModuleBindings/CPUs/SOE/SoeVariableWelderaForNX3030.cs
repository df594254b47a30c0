using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.DiagramEditor.Bindings;

namespace Evsatro.Devices.ModuleBindings.CPUs.SOE
{
    /// <summary>
    /// Same connector as SoeVariableVeltebexForNX3030; only the identification string differs.
    /// </summary>
    [DeviceBind("0755 3030", "")]
    [ConnectorBind("Nexto.NX3030")]
    public class SoeVariableWelderaForNX3030 : SoeBinding
    {
    }
}
