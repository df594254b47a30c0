/*
 * Key "059A 5063"/"25" declares a single empty DP parameters binding, with no grid or mapping
 * class for this key.
 */
namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Ponto.PO5063
{
   using CodeBase.DeviceBinding;
   using ImportExport.Attributes;

   [DeviceBind("059A 5063", "25")]
   [ConnectorBind((int)PontoTrmConnectorSubType.LowerConnectorR)]
   [DeviceExportable("PO5063_PO9999Dummy_DpParameters")]
   public class PO5063PO9999DummyDpParametersBinding : CommonProfibusModulesDpParametersBinding
   {

   }
}
