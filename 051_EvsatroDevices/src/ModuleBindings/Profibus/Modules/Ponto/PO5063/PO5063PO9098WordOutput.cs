/*
 * Key "059A 5063"/"23" declares the parameters and mapping bindings for this key, with no grid
 * binding.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "23")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9098WordOutput_DpParameters")]
   public class PO5063PO9098WordOutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Matches the "21" entry, with IOMappingBind(0x10001,0x1) and DontLoadBitSubelementMapping;
   /// only key and export name differ.
   /// </summary>
   [DeviceBind("059A 5063", "23")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001,0x1)]
   [DeviceExportable("PO5063_PO9098WordOutput_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9098WordOutputMappingBinding : IOMappingAbstract
   {

   }
}
