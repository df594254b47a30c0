/*
 * Declares one empty mapping binding under a different device key, "0BAF 5064"/"1", with
 * IOMappingBind(0x1,0x1) and no parameters or grid class.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5064
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("0BAF 5064", "1")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [IOMappingBind(0x1,0x1)]
   [DeviceExportable("PO5064_PO1001_Mappings")]
   public class PO5064PO1001MappingBinding : IOMappingAbstract
   {

   }
}
