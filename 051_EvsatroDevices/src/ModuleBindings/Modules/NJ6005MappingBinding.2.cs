/*
 * Ties the NJ6005 module on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NJ6005_Mappings; all mapping behaviour comes from IOMappingAbstract.
 */
using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ6005),
        "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 16777221)]
    [DeviceExportable("NJ6005_Mappings", true)]
    public class NJ6005MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Fixed at false: unlike NJ1001, NJ1005 and NJ2001, this module's I/O is reported to
        /// IIoSimulator users as not digital.
        /// </summary>
        public bool IsDigital => false;
    }
}
