/*
 * Binds NX1001 devices on the Nexto.CYTATRO connector to an I/O mapping, exported as
 * NX1001_Mappings, and marks the module digital for IIoSimulator.
 */
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    ///  This is the NX1001 mappings.
    /// </summary>
    [DeviceBind(typeof(NX1001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x01000002L, 0x01000007L)]
    [DeviceExportable("NX1001_Mappings", true)]
    public class NX1001MappingBinding : IOMappingAbstract, IIoSimulator
    {
        /// <summary>
        /// Fixed true here, while the NX6010 and NX6020 mapping bindings return false.
        /// </summary>
        public bool IsDigital => true;
    }
}
