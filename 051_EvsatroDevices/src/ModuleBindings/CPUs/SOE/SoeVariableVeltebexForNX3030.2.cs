namespace Evsatro.Devices.ModuleBindings.CPUs.SOE
{
    using _3S.ElreVia.Core.Commands;
    using Evsatro.DiagramEditor.Plugin.Bindings;

    /// <summary>
    /// This class is used to define a Device Binding to add extra properties to SoE for NX3030.
    /// </summary>
    [CodeBase.DeviceBinding.DeviceBind("00CE 3030", "")]
    [CodeBase.DeviceBinding.ConnectorBind("Nexto.NX3030")]
    public class SoeVariableVeltebexForNX3030 : SoeBinding
    {
    }
}
