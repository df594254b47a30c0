/*
 * Key "059A 5063"/"17" reuses the generic parameters base but takes its grid from
 * CommonHighSpeedCounterDpParametersGridBinding instead of a model-specific grid base.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "17")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO7080_DpParameters")]
   public class PO5063PO7080DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   [DeviceBind("059A 5063", "17")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO7080_DpParametersGrid")]
   public class PO5063PO7080DpParametersGridBinding : CommonHighSpeedCounterDpParametersGridBinding
   {

   }

   /// <summary>
   /// The IOMappingBind pair is reversed compared with the "11" to "14" entries: 0x1 comes first
   /// and 0x10001 second. DontLoadBitSubelementMapping is applied.
   /// </summary>
   [DeviceBind("059A 5063", "17")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x10001)]
   [DeviceExportable("PO5063_PO7080_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO7080MappingBinding : IOMappingAbstract
   {

   }
}
