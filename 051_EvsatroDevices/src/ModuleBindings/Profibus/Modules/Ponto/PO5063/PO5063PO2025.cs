/*
 * Three member-less bindings for "059A 5063"/"13" on LowerConnectorR. Their export names share the
 * PO5063_PO2025 prefix and differ only in the role suffix.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "13")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO2025_DpParameters")]
   public class PO5063PO2025DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Grid behavior is inherited from CommonPO2025DpParametersGridBinding.
   /// </summary>
   [DeviceBind("059A 5063", "13")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO2025_DpParametersGrid")]
   public class PO5063PO2025DpParametersGridBinding : CommonPO2025DpParametersGridBinding
   {

   }

   /// <summary>
   /// IOMappingBind(0x10001, 0x1) without DontLoadBitSubelementMapping, the same setup as the "11"
   /// and "12" entries.
   /// </summary>
   [DeviceBind("059A 5063", "13")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001, 0x1)]
   [DeviceExportable("PO5063_PO2025_Mappings")]
   public class PO5063PO2025MappingBinding : IOMappingAbstract
   {

   }
}
