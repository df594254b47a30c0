/*
 * Key "059A 5063"/"19" has only a DP parameters binding, with no grid or mapping class; all its
 * behavior is inherited.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;
   
   [DeviceBind("059A 5063", "19")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9097_DpParameters")]
   public class PO5063PO9097DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }
}
