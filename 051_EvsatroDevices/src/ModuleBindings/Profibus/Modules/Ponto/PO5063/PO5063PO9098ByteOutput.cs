/*
 * Key "059A 5063"/"21" has the same structure as the "20" entry: an empty parameters binding, an
 * empty mapping binding and no grid class.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "21")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9098ByteOutput_DpParameters")]
   public class PO5063PO9098ByteOutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Differs from the "20" mapping only in key, export name and the first IOMappingBind argument,
   /// which is 0x10001 here.
   /// </summary>
   [DeviceBind("059A 5063", "21")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001, 0x1)]
   [DeviceExportable("PO5063_PO9098ByteOutput_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9098ByteOutputMappingBinding : IOMappingAbstract
   {

   }
}
