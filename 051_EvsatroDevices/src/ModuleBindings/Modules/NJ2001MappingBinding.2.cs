/*
 * Ties the NJ2001 module on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NJ2001_Mappings; all mapping behaviour comes from IOMappingAbstract.
 */
using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ2001),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 2)]
    [DeviceExportable("NJ2001_Mappings", true)]
    public class NJ2001MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Fixed at true, so IIoSimulator users see this module's I/O as digital.
        /// </summary>
        public bool IsDigital => true;
    }
}
