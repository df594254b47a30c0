/*
 * Parameters, grid and mapping bindings for key "059A 5063"/"6", none with members of its own.
 * Each passes a distinct name to DeviceExportable, while their DeviceBind and ConnectorBind
 * arguments are identical.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "6")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1010_DpParameters")]
   public class PO5063PO1010DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   [DeviceBind("059A 5063", "6")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1010_DpParametersGrid")]
   public class PO5063PO1010DpParametersGridBinding : CommonPO1010DpParametersGridBinding
   {

   }

   /// <summary>
   /// Uses the same IOMappingBind(0x1,0x1) pair as the "0" entry, also without
   /// DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "6")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x1)]
   [DeviceExportable("PO5063_PO1010_Mappings")]
   public class PO5063PO1010MappingBinding : IOMappingAbstract
   {

   }
}
