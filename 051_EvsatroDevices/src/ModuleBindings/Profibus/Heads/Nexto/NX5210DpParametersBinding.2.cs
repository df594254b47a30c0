using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
    /// <summary>
    /// Class implementing the NX5210 head parameters. Used for exporting and importing. 
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("NX5210_DpParameters")]
    public class NX5210DpParametersBinding : CommonProfibusHeadsDpParametersBinding
    {
        //There are no more parameters that don't are in the Common class.
    }
}
