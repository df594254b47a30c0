/*
 * Bindings for key "059A 5063"/"8": parameters from CommonProfibusModulesDpParametersBinding, grid
 * from CommonPO1113DpParametersGridBinding, plus a mapping class.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "8")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1113_DpParameters")]
   public class PO5063PO1113DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   [DeviceBind("059A 5063", "8")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1113_DpParametersGrid")]
   public class PO5063PO1113DpParametersGridBinding : CommonPO1113DpParametersGridBinding
   {

   }

   /// <summary>
   /// Uses IOMappingBind(0x1,0x1) and, unlike the "0" and "6" mappings, adds
   /// DontLoadBitSubelementMapping. That attribute is the only thing setting it apart from those
   /// mappings besides key and export name.
   /// </summary>
   [DeviceBind("059A 5063", "8")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x1)]
   [DeviceExportable("PO5063_PO1113_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO1113MappingBinding : IOMappingAbstract
   {

   }
}
