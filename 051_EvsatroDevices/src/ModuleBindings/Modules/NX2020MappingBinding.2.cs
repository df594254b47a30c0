using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// This class is used to link the IO mapping of the NX2020 module with the NX2020 shape device controller class
    /// </summary>
    [DeviceBind(typeof(NX2020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(MappingAreaSize.BytesOut, MappingAreaSize.BitsOut)]
    [DeviceExportable("NX2020_Mappings", true)]
    public class NX2020MappingBinding : IOMappingAbstract, IIoSimulator
    {

        /// <summary>
        /// Always true, marking this mapping as digital for the simulator; both areas are outputs.
        /// </summary>
        public bool IsDigital { get { return true; } }

    }
}
