/*
 * Key "059A 5063"/"30" has parameters and mapping bindings only. Both inherit everything and are
 * told apart by their DeviceExportable names.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "30")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9999Word8Input_DpParameters")]
   public class PO5063PO9999Word8InputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// IOMappingBind(0x1, 0x1) with DontLoadBitSubelementMapping, matching the "28" and "29"
   /// entries.
   /// </summary>
   [DeviceBind("059A 5063", "30")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1, 0x1)]
   [DeviceExportable("PO5063_PO9999Word8Input_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9999Word8InputMappingBinding : IOMappingAbstract
   {

   }
}
