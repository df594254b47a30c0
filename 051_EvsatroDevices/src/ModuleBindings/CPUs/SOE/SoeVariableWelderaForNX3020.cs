using DeviceBinding;
using CodeBase.DeviceBinding;
using Evsatro.DiagramEditor.Bindings;

namespace Evsatro.Devices.ModuleBindings.CPUs.SOE
{
    /// <summary>
    /// Same connector as SoeVariableVeltebexForNX3020; only the identification string differs.
    /// </summary>
    [DeviceBind("0755 3020", "")]
    [ConnectorBind("Nexto.NX3020")]
    public class SoeVariableWelderaForNX3020 : SoeBinding
    {
    }
}
