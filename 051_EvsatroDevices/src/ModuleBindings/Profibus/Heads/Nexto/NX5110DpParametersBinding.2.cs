using CodeBase.DeviceBinding;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
    /// <summary>
    /// Class implementing the NX5110 head parameters. Used for exporting and importing. 
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("NX5110_DpParameters")]
    public class NX5110DpParametersBinding : CommonProfibusHeadsDpParametersBinding
    {
        //There are no more parameters that don't are in the Common class.
    }
}
