/*
 * Two empty classes bound to "059A 5063"/"5" on LowerConnectorR give this key a parameters binding
 * and a grid binding. No mapping binding is declared for it.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "5")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1006_DpParameters")]
   public class PO5063PO1006DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Its grid rules come from CommonPO1006DpParametersGridBinding.
   /// </summary>
   [DeviceBind("059A 5063", "5")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1006_DpParametersGrid")]
   public class PO5063PO1006DpParametersGridBinding : CommonPO1006DpParametersGridBinding
   {

   }
}
