/*
 * Key "0BAF 5064"/"7" follows the same three-class pattern and LowerConnectorR connector as the
 * "059A 5063" entries, but under a different DeviceBind first argument.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5064 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("0BAF 5064", "7")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5064_PO1112_DpParameters")]
   public class PO5064PO1112DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// The grid base is CommonPO1112DpParametersGridBinding, the only grid in this document keyed
   /// under "0BAF 5064" that uses a model-specific base.
   /// </summary>
   [DeviceBind("0BAF 5064", "7")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5064_PO1112_DpParametersGrid")]
   public class PO5064PO1112DpParametersGridBinding : CommonPO1112DpParametersGridBinding
   {

   }

   /// <summary>
   /// IOMappingBind(0x1, 0x1) with DontLoadBitSubelementMapping, the same mapping attributes as the
   /// "059A 5063"/"8" entry.
   /// </summary>
   [DeviceBind("0BAF 5064", "7")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1, 0x1)]
   [DeviceExportable("PO5064_PO1112_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5064PO1112MappingBinding : IOMappingAbstract
   {

   }
}
