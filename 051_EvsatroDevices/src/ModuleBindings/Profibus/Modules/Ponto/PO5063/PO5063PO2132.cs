/*
 * Key "059A 5063"/"14" groups a parameters binding, a grid binding over
 * CommonPO2132DpParametersGridBinding and a mapping binding. None of them declares members.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "14")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO2132_DpParameters")]
   public class PO5063PO2132DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   [DeviceBind("059A 5063", "14")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO2132_DpParametersGrid")]
   public class PO5063PO2132DpParametersGridBinding : CommonPO2132DpParametersGridBinding
   {

   }

   /// <summary>
   /// The "11", "12" and "13" entries share IOMappingBind(0x10001,0x1); this mapping also carries
   /// DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "14")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001,0x1)]
   [DeviceExportable("PO5063_PO2132_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO2132MappingBinding : IOMappingAbstract
   {

   }
}
