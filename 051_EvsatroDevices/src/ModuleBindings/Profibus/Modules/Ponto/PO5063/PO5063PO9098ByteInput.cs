/*
 * Key "059A 5063"/"20" pairs a parameters binding with a mapping binding and declares no grid
 * class. Both classes are empty.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "20")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9098ByteInput_DpParameters")]
   public class PO5063PO9098ByteInputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// IOMappingBind(0x1, 0x1) plus DontLoadBitSubelementMapping, as on the "8" to "10" entries.
   /// </summary>
   [DeviceBind("059A 5063", "20")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1, 0x1)]
   [DeviceExportable("PO5063_PO9098ByteInput_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9098ByteInputMappingBinding : IOMappingAbstract
   {

   }
}
