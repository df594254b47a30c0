/*
 * Ties the NJ6010 module on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NJ6010_Mappings. Its first IOMappingBind number differs from the other modules in this folder.
 */
using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ6010),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(33554434, 16)]
    [DeviceExportable("NJ6010_Mappings", true)]
    public class NJ6010MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Fixed at false, so IIoSimulator users see this module's I/O as not digital.
        /// </summary>
        public bool IsDigital => false;
    }
}
