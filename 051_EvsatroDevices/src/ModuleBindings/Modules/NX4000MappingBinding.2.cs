using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    ///  This is the NX4000 mappings.
    /// </summary>
    [DeviceBind(typeof(NX4000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(0x02000002L, 1L)]
    [DeviceExportable("NX4000_Mappings", true)]
    public class NX4000MappingBinding : IOMappingAbstract
    {
    }
}
