/*
 * Key "059A 5063"/"29" provides only parameters and mapping bindings. Each is an empty subclass
 * whose behavior comes from its base.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "29")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9999Byte4Input_DpParameters")]
   public class PO5063PO9999Byte4InputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Repeats the mapping attributes of the "28" entry: IOMappingBind(0x1, 0x1) with
   /// DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "29")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1, 0x1)]
   [DeviceExportable("PO5063_PO9999Byte4Input_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9999Byte4InputMappingBinding : IOMappingAbstract
   {

   }
}
