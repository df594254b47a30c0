/*
 * Key "0BAF 5064"/"17" has a single empty binding derived from CommonPO7078ParametersBinding
 * rather than the DP parameters base. It is exported as "PO5064_PO7078_Parameters".
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5064
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("0BAF 5064", "17")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5064_PO7078_Parameters")]
   public class PO5064PO7078ParametersBinding : CommonPO7078ParametersBinding
   {
      
   }
}
