/*
 * Key "059A 5063"/"28" declares a parameters binding and a mapping binding. Both depend entirely
 * on their base classes and share one connector.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "28")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9999Byte2Input_DpParameters")]
   public class PO5063PO9999Byte2InputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// IOMappingBind(0x1, 0x1) with DontLoadBitSubelementMapping, the same attribute set as the "20"
   /// and "22" entries.
   /// </summary>
   [DeviceBind("059A 5063", "28")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1, 0x1)]
   [DeviceExportable("PO5063_PO9999Byte2Input_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9999Byte2InputMappingBinding : IOMappingAbstract
   {

   }
}
