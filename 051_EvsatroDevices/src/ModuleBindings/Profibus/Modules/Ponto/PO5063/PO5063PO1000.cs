/*
 * Three empty classes share the DeviceBind pair "059A 5063"/"0" and the LowerConnectorR connector.
 * All their behavior is inherited from base classes, and only their attributes set apart the
 * parameters, grid and mapping roles.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "0")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1000_DpParameters")]
   public class PO5063PO1000DpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// The grid binding reuses CommonPO100xVdcOptoDpParametersGridBinding unchanged.
   /// </summary>
   [DeviceBind("059A 5063", "0")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO1000_DpParametersGrid")]
   public class PO5063PO1000DpParametersGridBinding : CommonPO100xVdcOptoDpParametersGridBinding
   {

   }

   /// <summary>
   /// The mapping binding uses IOMappingBind(0x1,0x1) and, unlike several sibling mappings, has no
   /// DontLoadBitSubelementMapping attribute.
   /// </summary>
   [DeviceBind("059A 5063", "0")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x1)]
   [DeviceExportable("PO5063_PO1000_Mappings")]
   public class PO5063PO1000MappingBinding : IOMappingAbstract
   {

   }
}
