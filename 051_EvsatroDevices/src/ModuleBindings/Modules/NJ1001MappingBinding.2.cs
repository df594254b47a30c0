/*
 * Ties the NJ1001 module on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NJ1001_Mappings; all mapping behaviour comes from IOMappingAbstract.
 */
using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ1001),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 16777223)]
    [DeviceExportable("NJ1001_Mappings", true)]
    public class NJ1001MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Fixed at true, so IIoSimulator users see this module's I/O as digital.
        /// </summary>
        public bool IsDigital => true;
    }
}
