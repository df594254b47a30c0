/*
 * Key "059A 5063"/"24" has an empty parameters binding and an empty mapping binding; no grid
 * binding exists for it.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "24")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9100_DpParameters")]
   public class PO5063PO9100DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }
   
   /// <summary>
   /// IOMappingBind(0x1,0x10001) without DontLoadBitSubelementMapping, the same setup as the "18"
   /// entry.
   /// </summary>
   [DeviceBind("059A 5063", "24")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x10001)]
   [DeviceExportable("PO5063_PO9100_Mappings")]
   public class PO5063PO9100MappingBinding : IOMappingAbstract
   {

   }
}
