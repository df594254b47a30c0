/*
 * Key "059A 5063"/"11" declares parameters, grid (CommonPO2020DpParametersGridBinding) and mapping
 * bindings, all sharing one DeviceBind and ConnectorBind pair.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "11")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO2020_DpParameters")]
   public class PO5063PO2020DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   [DeviceBind("059A 5063", "11")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO2020_DpParametersGrid")]
   public class PO5063PO2020DpParametersGridBinding : CommonPO2020DpParametersGridBinding
   {

   }

   /// <summary>
   /// The first IOMappingBind argument here is 0x10001, not the 0x1 used by the earlier mappings in
   /// this folder. The second stays 0x1, and no DontLoadBitSubelementMapping is applied.
   /// </summary>
   [DeviceBind("059A 5063", "11")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001,0x1)]
   [DeviceExportable("PO5063_PO2020_Mappings")]
   public class PO5063PO2020MappingBinding : IOMappingAbstract
   {

   }
}
