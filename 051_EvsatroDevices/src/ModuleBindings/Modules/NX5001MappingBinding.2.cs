using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using System.Diagnostics.CodeAnalysis;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    ///  This is the NX5001 mappings.
    /// </summary>
    [DeviceBind(typeof(NX5001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x01000002L, 0x01000001L)]
    [DeviceExportable("NX5001_Mappings", true)]
    public class NX5001MappingBinding : IOMappingAbstract
    {
    }
}
