/*
 * Key "059A 5063"/"26" consists of a member-less parameters binding and a member-less mapping
 * binding, both on LowerConnectorR.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "26")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9999Byte2Output_DpParameters")]
   public class PO5063PO9999Byte2OutputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Same attributes as the "21" and "23" entries apart from key and export name:
   /// IOMappingBind(0x10001,0x1) with DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "26")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x10001,0x1)]
   [DeviceExportable("PO5063_PO9999Byte2Output_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9999Byte2OutputMappingBinding : IOMappingAbstract
   {

   }
}
