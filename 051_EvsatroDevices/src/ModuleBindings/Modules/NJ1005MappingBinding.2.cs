/*
 * Ties the NJ1005 module on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NJ1005_Mappings; all mapping behaviour comes from IOMappingAbstract.
 */
using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ1005),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 16777222)]
    [DeviceExportable("NJ1005_Mappings", true)]
    public class NJ1005MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Fixed at true, so IIoSimulator users see this module's I/O as digital.
        /// </summary>
        public bool IsDigital => true;
    }
}
