/*
 * Key "059A 5063"/"22" supplies a parameters binding and a mapping binding on LowerConnectorR,
 * both configured purely through attributes.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063 
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "22")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9098WordInput_DpParameters")]
   public class PO5063PO9098WordInputDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }

   /// <summary>
   /// Same attribute set as the "20" entry apart from key and export name: IOMappingBind(0x1,0x1)
   /// with DontLoadBitSubelementMapping.
   /// </summary>
   [DeviceBind("059A 5063", "22")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x1)]
   [DeviceExportable("PO5063_PO9098WordInput_Mappings")]
   [DontLoadBitSubelementMapping()]
   public class PO5063PO9098WordInputMappingBinding : IOMappingAbstract
   {

   }
}
