/*
 * Key "059A 5063"/"10" has a DP parameters binding, a grid binding built on
 * CommonPO1213DpParametersGridBinding and a mapping binding. Each is an empty subclass set up only
 * through attributes.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "10")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1213_DpParameters")]
   public class PO5063PO1213DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   [DeviceBind("059A 5063", "10")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1213_DpParametersGrid")]
   public class PO5063PO1213DpParametersGridBinding : CommonPO1213DpParametersGridBinding
   {

   }

   /// <summary>
   /// IOMappingBind(0x1,0x1) with DontLoadBitSubelementMapping, matching the "8" and "9" entries.
   /// </summary>
   [DeviceBind("059A 5063", "10")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x1)]
   [DeviceExportable("PO5063_PO1213_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO1213MappingBinding : IOMappingAbstract
   {

   }
}
