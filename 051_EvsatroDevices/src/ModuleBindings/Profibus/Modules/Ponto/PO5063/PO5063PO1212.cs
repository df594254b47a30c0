/*
 * Key "059A 5063"/"9" on LowerConnectorR. The three classes add nothing to their bases, so
 * changing this key means changing attribute arguments or picking a different base class.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "9")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1212_DpParameters")]
   public class PO5063PO1212DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// The grid base is CommonPO1212DpParametersGridBinding.
   /// </summary>
   [DeviceBind("059A 5063", "9")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1212_DpParametersGrid")]
   public class PO5063PO1212DpParametersGridBinding : CommonPO1212DpParametersGridBinding
   {

   }

   /// <summary>
   /// Same mapping attributes as the "8" entry: IOMappingBind(0x1,0x1) plus
   /// DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "9")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x1)]
   [DeviceExportable("PO5063_PO1212_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO1212MappingBinding : IOMappingAbstract
   {

   }
}
