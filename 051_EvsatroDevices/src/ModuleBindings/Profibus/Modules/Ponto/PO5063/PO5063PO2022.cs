/*
 * Key "059A 5063"/"12" has only a parameters binding and a mapping binding; no grid class is
 * declared for it.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "12")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO2022_DpParameters")]
   public class PO5063PO2022DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Its mapping attributes match the "11" entry: IOMappingBind(0x10001,0x1) with no
   /// DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "12")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001,0x1)]
   [DeviceExportable("PO5063_PO2022_Mappings")]
   public class PO5063PO2022MappingBinding : IOMappingAbstract
   {

   }
}
