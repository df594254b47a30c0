/*
 * Key "059A 5063"/"18" declares parameters, grid and mapping bindings with identical device and
 * connector attributes.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "18")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO7081_DpParameters")]
   public class PO5063PO7081DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Its grid base differs from the "17" entry, which uses the high-speed-counter grid base.
   /// </summary>
   [DeviceBind("059A 5063", "18")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO7081_DpParametersGrid")]
   public class PO5063PO7081DpParametersGridBinding : CommonPO7081DpParametersGridBinding
   {

   }

   /// <summary>
   /// Same IOMappingBind(0x1,0x10001) pair as the "17" entry, but without
   /// DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "18")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x10001)]
   [DeviceExportable("PO5063_PO7081_Mappings")]
   public class PO5063PO7081MappingBinding : IOMappingAbstract
   {

   }
}
