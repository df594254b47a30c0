/*
 * Key "0BAF 5064"/"18" declares parameters, grid and mapping bindings with no members of their
 * own, all sharing one key and connector.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5064 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("0BAF 5064", "18")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5064_PO7079_DpParameters")]
   public class PO5064PO7079DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Shares CommonHighSpeedCounterDpParametersGridBinding with the "059A 5063"/"17" entry.
   /// </summary>
   [DeviceBind("0BAF 5064", "18")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5064_PO7079_DpParametersGrid")]
   public class PO5064PO7079DpParametersGridBinding : CommonHighSpeedCounterDpParametersGridBinding
   {

   }

   /// <summary>
   /// Same IOMappingBind(0x1,0x10001) and DontLoadBitSubelementMapping as that entry, so the two
   /// mappings differ only in key and export name.
   /// </summary>
   [DeviceBind("0BAF 5064", "18")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x10001)]
   [DeviceExportable("PO5064_PO7079_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5064PO7079MappingBinding : IOMappingAbstract
   {

   }
}
