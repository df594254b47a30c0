/*
 * Key "059A 5063"/"27" pairs an empty parameters binding with an empty mapping binding; no grid
 * binding is declared.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "27")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9999Word4Output_DpParameters")]
   public class PO5063PO9999Word4OutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// IOMappingBind(0x10001, 0x1) plus DontLoadBitSubelementMapping, as on the "26" entry.
   /// </summary>
   [DeviceBind("059A 5063", "27")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001, 0x1)]
   [DeviceExportable("PO5063_PO9999Word4Output_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9999Word4OutputMappingBinding : IOMappingAbstract
   {

   }
}
