/*
 * Binds NX6010 devices on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NX6010_Mappings, and marks the module non-digital for IIoSimulator.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    ///  This is the NX6010 mappings.
    /// </summary>
    [DeviceBind(typeof(NX6010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x02000002L, 16L)]
    [DeviceExportable("NX6010_Mappings", true)]
    public class NX6010MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Fixed false here, unlike the NX1001 binding, which returns true.
        /// </summary>
        public bool IsDigital => false;
    }
}
