/*
 * Binds NX6020 devices on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NX6020_Mappings, and marks the module non-digital for IIoSimulator.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    ///  This is the NX6020 mappings.
    /// </summary>
    [DeviceBind(typeof(NX6020), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x02000002L, 8L)]
    [DeviceExportable("NX6020_Mappings", true)]
    public class NX6020MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Constant, so no setting of the device can make this module report as digital.
        /// </summary>
        public bool IsDigital => false;
    }
}
